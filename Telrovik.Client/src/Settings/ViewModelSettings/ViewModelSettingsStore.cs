using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Telrovik.Client.Common;

namespace Telrovik.Client.Settings.ViewModelSettings
{
    /// <summary>
    /// The saved views of the client: one XML file per view, in a folder per view model type below
    /// the user's configuration folder. The root element names the settings type.
    /// </summary>
    internal static class ViewModelSettingsStore
    {
        /// <summary>
        /// Raised with the view model type whose saved views changed.
        /// </summary>
        public static event EventHandler<string> Changed;

        public static string GetDirectory(string viewModelType) =>
            Path.Combine(GlobalResources.GetConfigurationDirectoryPath(), "ViewModelSettings", viewModelType);

        /// <summary>
        /// The saved views of the type by name; files that can't be read are left out.
        /// </summary>
        public static IEnumerable<ViewModelSettings> Load(string viewModelType)
        {
            string directory = GetDirectory(viewModelType);
            if (!Directory.Exists(directory))
                return Enumerable.Empty<ViewModelSettings>();
            var settings = new List<ViewModelSettings>();
            foreach (string fileName in Directory.GetFiles(directory, "*.xml"))
            {
                try
                {
                    settings.Add(Read(fileName));
                }
                catch (Exception ex) when (IsReadError(ex))
                {
                }
            }
            return settings.OrderBy(s => s.Name, StringComparer.CurrentCultureIgnoreCase).ToArray();
        }

        public static bool Exists(string viewModelType, string name) => File.Exists(GetFileName(viewModelType, name));

        /// <summary>
        /// Saves the view under its name, replacing a view of the same name.
        /// </summary>
        public static void Save(ViewModelSettings settings)
        {
            Directory.CreateDirectory(GetDirectory(settings.ViewModelType));
            Write(settings, GetFileName(settings.ViewModelType, settings.Name));
            Changed?.Invoke(null, settings.ViewModelType);
        }

        /// <summary>
        /// Makes the given views the saved views of the type.
        /// </summary>
        public static void Replace(string viewModelType, IEnumerable<ViewModelSettings> settings)
        {
            string directory = Directory.CreateDirectory(GetDirectory(viewModelType)).FullName;
            foreach (string fileName in Directory.GetFiles(directory, "*.xml"))
                File.Delete(fileName);
            foreach (ViewModelSettings view in settings)
                Write(view, GetFileName(viewModelType, view.Name));
            Changed?.Invoke(null, viewModelType);
        }

        /// <summary>
        /// Reads the files into the list of views of the type; a view of the same name is replaced.
        /// Files that can't be read or hold a view of another type are the result's errors.
        /// </summary>
        public static ImportResult Import(string viewModelType, IEnumerable<string> fileNames, IList<ViewModelSettings> views)
        {
            var result = new ImportResult();
            foreach (string fileName in fileNames)
            {
                try
                {
                    ViewModelSettings settings = Read(fileName);
                    if (settings.ViewModelType != viewModelType)
                        throw new InvalidDataException($"Die Datei enthält eine Ansicht von {settings.ViewModelType ?? "unbekannt"}.");
                    if (string.IsNullOrWhiteSpace(settings.Name))
                        settings.Name = Path.GetFileNameWithoutExtension(fileName);
                    ViewModelSettings existing = views.FirstOrDefault(v => string.Equals(v.Name, settings.Name, StringComparison.CurrentCultureIgnoreCase));
                    if (existing != null)
                        views[views.IndexOf(existing)] = settings;
                    else
                        views.Add(settings);
                }
                catch (Exception ex) when (IsReadError(ex))
                {
                    result.AddImportError(new ImportError(fileName, ex));
                }
            }
            return result;
        }

        public static void Export(ViewModelSettings settings, string fileName) => Write(settings, fileName);

        private static string GetFileName(string viewModelType, string name) =>
            Path.Combine(GetDirectory(viewModelType), string.Concat(name.Split(Path.GetInvalidFileNameChars())) + ".xml");

        private static void Write(ViewModelSettings settings, string fileName)
        {
            using (var stream = File.Create(fileName))
                new XmlSerializer(settings.GetType()).Serialize(stream, settings);
        }

        private static ViewModelSettings Read(string fileName)
        {
            string rootName = XDocument.Load(fileName).Root?.Name.LocalName;
            Type type = GetSettingsType(rootName)
                ?? throw new InvalidDataException($"{rootName} ist keine gespeicherte Ansicht.");
            using (var stream = File.OpenRead(fileName))
                return (ViewModelSettings)new XmlSerializer(type).Deserialize(stream);
        }

        private static Type GetSettingsType(string name)
        {
            Type[] types;
            try
            {
                types = typeof(ViewModelSettings).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types;
            }
            // By name first: only the types of that name are loaded.
            return types.Where(t => t != null && t.Name == name).FirstOrDefault(t => typeof(ViewModelSettings).IsAssignableFrom(t) && !t.IsAbstract);
        }

        private static bool IsReadError(Exception ex) =>
            ex is IOException || ex is InvalidDataException || ex is UnauthorizedAccessException || ex is XmlException || ex is InvalidOperationException;
    }
}
