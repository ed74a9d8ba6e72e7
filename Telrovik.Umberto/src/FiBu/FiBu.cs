/*
 * Configuration nodes for accounting systems, created either from a saved file or from the user's
 * choice. A static table, built once by reflection, maps each concrete configuration type to its
 * node subclass, display name and visibility. Loading reads bin\FiBu.config under the IIS base
 * path and creates the matching node. Creating a new one asks the user to pick among the visible
 * node types. The generic base keeps a separate snapshot of the configuration, so IsChanged
 * compares live values against saved ones, and AcceptChanges writes the file and then refreshes
 * the snapshot.
 */
using Telrovik.Finance.Common;
using Telrovik.Finance.DummyClient;
using Telrovik.Umberto.Common;
using Telrovik.Umberto.Common.TaskDialog;
using Telrovik.Utils;
using Fasterflect;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Telrovik.Umberto.FiBu
{
    internal abstract class FiBuBase<T> : FiBuBase where T : FiBuConfiguration, new()
    {
        private readonly string path;
        private readonly T originalConfiguration;

        protected FiBuBase(T config, string path)
        {
            // A null config, as passed when a new configuration is created, becomes a default
            // instance.
            Configuration = config ?? new T();
            // The snapshot is a separate object filled by MapProperties, so later edits to
            // Configuration leave it unchanged and IsChanged depends on Equals comparing values.
            originalConfiguration = new T();
            Configuration.MapProperties(originalConfiguration);
            this.path = path;
        }

        public T Configuration { get; }
        public override bool IsChanged => !Configuration.Equals(originalConfiguration);

        public override void AcceptChanges()
        {
            FiBuConfiguration.SaveConfiguration(path, Configuration);
            // The snapshot is refreshed only after SaveConfiguration returns; if saving throws,
            // IsChanged stays true.
            Configuration.MapProperties(originalConfiguration);
        }
    }

    internal abstract class FiBuBase : RootNode
    {
        private const string ConfigPath = @"bin\FiBu.config";

        /// <summary>
        /// The key is the generic argument of each concrete subclass's base type, e.g. EvaDiamant :
        /// FiBuBase&lt;EvaDiamantConfiguration&gt; maps EvaDiamantConfiguration to EvaDiamant.
        /// Without a Browsable attribute a type counts as visible. Two subclasses sharing one
        /// configuration type would make ToDictionary throw.
        /// </summary>
        private static readonly IDictionary<Type, (Type Type, string DisplayName, bool Browsable)> types =
            AssemblyUtils.GetSubtypes<FiBuBase>(true).Where(t => !t.IsAbstract).ToDictionary(t => t.BaseType.GenericTypeArguments[0], t => (t, t.GetCustomAttribute<DisplayNameAttribute>().DisplayName, t.GetCustomAttribute<BrowsableAttribute>()?.Browsable ?? true));

        public static FiBuBase CreateInstanceExistingConfig(string iisBasePath)
        {
            var filePath = Path.Combine(iisBasePath, ConfigPath);
            if (File.Exists(filePath))
            {
                try
                {
                    var config = FiBuConfiguration.GetConfiguration(filePath);
                    // A configuration type with no registered node gives null and shows no
                    // message.
                    if (types.TryGetValue(config.GetType(), out var type))
                    {
                        return (FiBuBase)Activator.CreateInstance(type.Type, config, filePath);
                    }
                }
                catch (Exception e)
                {
                    // Load errors are shown and null is returned, so the node is left out of the
                    // list.
                    TaskDialog.Show("FiBu-Konfiguration laden", Icon.Error, "Vorhandene FiBu-Konfiguration konnte nicht geladen werden", e.GetMessages());
                }
            }

            return null;
        }

        public static FiBuBase CreateInstanceNewConfig(string iisBasePath)
        {
            // Hidden types such as Dummy are left out, and the chosen index refers to this
            // filtered array.
            var fibus = types.Values.Where(t => t.Browsable).ToArray();
            var index = TaskDialog.ShowSelector("FiBu-Konfiguration anlegen", "Neue FiBu-Konfiguration anlegen", "Wählen Sie das zu konfigurierende FiBu-System aus:", fibus.Select(t => t.DisplayName).ToArray());
            if (index != null)
            {
                // Passing a null config makes the node start from a default configuration; nothing
                // is written until AcceptChanges.
                return (FiBuBase)Activator.CreateInstance(fibus[index.Value].Type, null, Path.Combine(iisBasePath, ConfigPath));
            }

            return null;
        }
    }

    /// <summary>
    /// Registered in the type table so an existing dummy configuration can be loaded, but hidden
    /// from the new-configuration selector.
    /// </summary>
    [DisplayName("FiBu-Dummy")]
    [Browsable(false)]
    internal class Dummy : FiBuBase<FiBuDummyConfiguration>
    {
        public Dummy(FiBuDummyConfiguration config, string path)
            : base(config, path)
        {
        }
    }
}
