/*
 * Models an archive configuration node, stored in one config file under the IIS base path. The
 * non-generic base finds every concrete archive type, keyed by the configuration type in its base
 * class. It builds one either from the existing file, picking the type by the loaded
 * configuration's runtime type, or from a type the user chooses in a dialog. The generic base
 * keeps a copy of the configuration as loaded and reports changes by comparing against it.
 * AcceptChanges writes the file and refreshes that copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Fasterflect;
using Telrovik.Archives.Common;
using Telrovik.Umberto.Common;
using Telrovik.Umberto.Common.TaskDialog;
using Telrovik.Utils;

namespace Telrovik.Umberto.Archive
{
    /// <summary>
    /// Changes are tracked against a snapshot copy made by MapProperties, and the file is written
    /// only from AcceptChanges.
    /// </summary>
    internal abstract class ArchiveBase<T> : ArchiveBase where T : ArchiveConfiguration, new()
    {
        /// <summary>
        /// Full file path, used both to load and to save.
        /// </summary>
        private readonly string path;
        /// <summary>
        /// A separate instance holding the values last loaded or saved. IsChanged compares against
        /// it.
        /// </summary>
        private readonly T originalConfiguration;

        protected ArchiveBase(T config, string path)
        {
            // CreateInstanceNewConfig passes null, so a new archive starts from a default T.
            Configuration = config ?? new T();
            originalConfiguration = new T();
            // Fasterflect copies the property values into the snapshot, so later edits to
            // Configuration do not reach it. IsChanged therefore depends on T.Equals comparing
            // those values.
            Configuration.MapProperties(originalConfiguration);
            this.path = path;
        }

        public T Configuration { get; }
        public override bool IsChanged => !Configuration.Equals(originalConfiguration);

        public override void AcceptChanges()
        {
            ArchiveConfiguration.SaveConfiguration(path, Configuration);
            // Refreshing the snapshot after saving makes IsChanged false until the next edit.
            Configuration.MapProperties(originalConfiguration);
        }
    }

    internal abstract class ArchiveBase : RootNode
    {
        /// <summary>
        /// Relative to the IIS base path given to both factory methods.
        /// </summary>
        private const string ConfigPath = @"bin\Archive.config";

        /// <summary>
        /// Maps each configuration type to its node type through the generic argument of the base
        /// class.
        /// </summary>
        private static readonly IDictionary<Type, (Type Type, string DisplayName)> types =
            AssemblyUtils.GetSubtypes<ArchiveBase>(true).Where(t => !t.IsAbstract).ToDictionary(t => t.BaseType.GenericTypeArguments[0], t => (t, t.GetCustomAttribute<DisplayNameAttribute>().DisplayName));

        public static ArchiveBase CreateInstanceExistingConfig(string iisBasePath)
        {
            var filePath = Path.Combine(iisBasePath, ConfigPath);
            if (File.Exists(filePath))
            {
                try
                {
                    var config = ArchiveConfiguration.GetConfiguration(filePath);
                    // A configuration type with no matching archive class falls through to return
                    // null.
                    if (types.TryGetValue(config.GetType(), out var type))
                    {
                        // Requires each concrete class to have a constructor taking its
                        // configuration and the file path.
                        return (ArchiveBase)Activator.CreateInstance(type.Type, config, filePath);
                    }
                }
                catch (Exception e)
                {
                    // A failed load or construction is shown to the user and ends in null, the
                    // same as a missing file.
                    TaskDialog.Show("Archiv-Konfiguration laden", Icon.Error, "Vorhandene Archiv-Konfiguration konnte nicht geladen werden", e.GetMessages());
                }
            }

            return null;
        }

        public static ArchiveBase CreateInstanceNewConfig(string iisBasePath)
        {
            var archives = types.Values.ToArray();
            // Returns the index of the chosen display name, or null when nothing is chosen.
            var index = TaskDialog.ShowSelector("Archiv-Konfiguration anlegen", "Neue Archiv-Konfiguration anlegen", "Wählen Sie das zu konfigurierende Archiv aus:", archives.Select(t => t.DisplayName).ToArray());
            if (index != null)
            {
                // Passes null as the configuration, so the constructor starts from a default T.
                // The node writes to the same path as an existing configuration.
                return (ArchiveBase)Activator.CreateInstance(archives[index.Value].Type, null, Path.Combine(iisBasePath, ConfigPath));
            }

            return null;
        }
    }
}
