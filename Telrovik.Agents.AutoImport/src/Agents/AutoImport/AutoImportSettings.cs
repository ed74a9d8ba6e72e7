using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using Telrovik.Utils;

namespace Telrovik.Agents.AutoImport {
	/// <summary>
	/// Settings of the automatic import, kept for the whole machine so that the scheduled task
	/// and the configuration window share them.
	/// </summary>
	public class AutoImportSettings {
		static readonly XmlSerializer serializer = new XmlSerializer(typeof(AutoImportSettings));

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
		/// The result of an import is mailed over this SMTP server (STARTTLS) when SmtpHost is set.
		/// </summary>
		public string SmtpHost { get; set; }

		public int SmtpPort { get; set; } = 25;

		public string SmtpUser { get; set; }

		/// <summary>
		/// The SMTP password, protected for this machine with Entropy.
		/// </summary>
		public byte[] MailPassword { get; set; }

		public string Sender { get; set; }

		public string Receiver { get; set; }

		/// <summary>
		/// The result of an import is posted to WebHookUrl as an adaptive card when UseWebHook is set.
		/// </summary>
		public bool UseWebHook { get; set; }

		public string WebHookUrl { get; set; }

		public void SetToken(string token) => Token = Protect(token);

		public void SetMailPassword(string password) => MailPassword = Protect(password);

		public string GetMailPassword() => MailPassword == null ? null : Encoding.UTF8.GetString(ProtectedData.Unprotect(MailPassword, Entropy, DataProtectionScope.LocalMachine));

		/// <summary>
		/// Protects a value for this machine; the random entropy is made with the first value and
		/// kept for the next ones.
		/// </summary>
		byte[] Protect(string value) {
			if (Entropy == null) {
				Entropy = new byte[512];
				using (var rng = RandomNumberGenerator.Create()) {
					rng.GetBytes(Entropy);
				}
			}
			return ProtectedData.Protect(Encoding.UTF8.GetBytes(value), Entropy, DataProtectionScope.LocalMachine);
		}

		/// <summary>
		/// Empty settings when the file does not exist yet.
		/// </summary>
		public static AutoImportSettings Load(string path = null) {
			path = path ?? FilePath;
			if (!File.Exists(path))
				return new AutoImportSettings();
			using (var stream = File.OpenRead(path)) {
				return (AutoImportSettings)serializer.Deserialize(stream);
			}
		}

		public void Save(string path = null) {
			path = path ?? FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write)) {
				serializer.Serialize(stream, this);
			}
		}
	}
}
