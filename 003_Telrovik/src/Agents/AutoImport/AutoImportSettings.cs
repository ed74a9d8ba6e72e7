using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using Telrovik.Utils;

namespace Telrovik.Agents.AutoImport
{
    /// <summary>
    /// Settings of the automatic import, kept for the whole machine so that the scheduled task
    /// and the configuration window share them.
    /// </summary>
    public class AutoImportSettings
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(AutoImportSettings));

        public static string FilePath => Path.Combine(PathUtils.AppDataDirectory, "AutoImport.config");

        public string ServerUrl { get; set; }

        public string ImportPath { get; set; }

        public string SuccessPath { get; set; }

        public string ErrorPath { get; set; }

        /// <summary>
        /// The agent token, protected for this machine with Entropy.
        /// </summary>
        public byte[] Token { get; set; }

        public byte[] Entropy { get; set; }

        /// <summary>
        /// Protects the token for this machine with new random entropy.
        /// </summary>
        public void SetToken(string token)
        {
            Entropy = new byte[512];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(Entropy);
            }
            Token = ProtectedData.Protect(Encoding.UTF8.GetBytes(token), Entropy, DataProtectionScope.LocalMachine);
        }

        /// <summary>
        /// Empty settings when the file does not exist yet.
        /// </summary>
        public static AutoImportSettings Load(string path = null)
        {
            path = path ?? FilePath;
            if (!File.Exists(path))
                return new AutoImportSettings();
            using (var stream = File.OpenRead(path))
            {
                return (AutoImportSettings)serializer.Deserialize(stream);
            }
        }

        public void Save(string path = null)
        {
            path = path ?? FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(stream, this);
            }
        }
    }
}
