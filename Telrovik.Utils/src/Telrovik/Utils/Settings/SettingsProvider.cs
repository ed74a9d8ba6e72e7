using System;
using System.IO;
using System.Xml.Serialization;

namespace Telrovik.Utils.Settings
{
    /// <summary>
    /// Settings of type <typeparamref name="T"/>, kept as an XML file in the Settings folder beside
    /// the application. <see cref="Default"/> loads them once, or creates them with the values the
    /// constructor sets; <see cref="Save"/> writes them back.
    /// </summary>
    [Serializable]
    public abstract class SettingsProvider<T> where T : SettingsProvider<T>, new()
    {
        private static readonly object sync = new object();
        private static T current;

        public static T Default
        {
            get
            {
                lock (sync)
                {
                    return current ?? (current = Load());
                }
            }
        }

        public static void Save()
        {
            lock (sync)
            {
                var path = FilePath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (var stream = File.Create(path))
                {
                    new XmlSerializer(typeof(T)).Serialize(stream, Default);
                }
            }
        }

        /// <summary>
        /// Drops the loaded settings, so the next <see cref="Default"/> reads them from the file again.
        /// </summary>
        public static void Reset()
        {
            lock (sync)
            {
                current = null;
            }
        }

        private static string FilePath =>
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings", typeof(T).FullName + ".xml");

        private static T Load()
        {
            var path = FilePath;
            if (!File.Exists(path))
                return new T();
            using (var stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
