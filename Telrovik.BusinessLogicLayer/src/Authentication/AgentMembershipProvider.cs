using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Security;
using System.Xml.Serialization;
using Telrovik.Repository;
using Telrovik.Utils;

namespace Telrovik.BusinessLogicLayer.Authentication
{
	/// <summary>
	/// Die Konfiguration des Besitzers des Certificates mit dem der Client sich authentifiziert
	/// </summary>
	public sealed class AgentMembershipProvider : MembershipProvider
	{
		/// <summary>
		/// The credential file sits next to the binaries; everything read from it is held in
		/// memory.
		/// </summary>
		private static readonly string configurationPath = Path.Combine(PathUtils.BinDirectory, "AgentAuth.config");
		private static readonly XmlSerializer serializer = new XmlSerializer(typeof(Agent[]));

		/// <summary>
		/// Erkennung der AutorisierungsMethode <see cref="AgentMembershipProvider"/>
		/// </summary>
		public override string ApplicationName { get; set; } = "telroVik";

		/// <summary>
		/// Die Konfigurationsdaten
		/// </summary>
		private readonly string path;
		/// <summary>
		/// Keyed by Identifier; two agents with the same Identifier in the file make ToDictionary
		/// throw when the provider is constructed.
		/// </summary>
		private readonly IDictionary<string, Agent> agents;

		public AgentMembershipProvider()
			: this(configurationPath)
		{
		}

		/// <summary>
		/// Verwendet eine bestimmte Konfigurationsdatei
		/// </summary>
		/// <param name="path"></param>
		public AgentMembershipProvider(string path)
		{
			if (string.IsNullOrWhiteSpace(path))
			{
				throw new ArgumentNullException(nameof(path));
			}

			this.path = path;

			// A missing or empty file is treated as having no agents rather than as an error.
			if (File.Exists(path) && new FileInfo(path).Length > 0)
			{
				using (var stream = File.OpenRead(path))
				{
					agents = ((Agent[])serializer.Deserialize(stream)).ToDictionary(a => a.Identifier);
				}
			}
			else
			{
				agents = new Dictionary<string, Agent>();
			}
		}

		public override bool EnablePasswordRetrieval => false;

		public override bool EnablePasswordReset => false;

		public override bool RequiresQuestionAndAnswer => false;

		/// <summary>
		/// Die maximalen Authentifizierungsversuche
		/// </summary>
		public override int MaxInvalidPasswordAttempts => int.MaxValue;

		/// <summary>
		/// In diesem Beispiel liefern wir keine Information zur Abklingzeit.
		/// </summary>
		public override int PasswordAttemptWindow => 0;

		public override bool RequiresUniqueEmail => false;

		/// <summary>
		/// Das Passwort wird nur als Hashwert gespeichert
		/// </summary>
		public override MembershipPasswordFormat PasswordFormat => MembershipPasswordFormat.Hashed;

		/// <summary>
		/// Die minimale Passwortlänge
		/// </summary>
		public override int MinRequiredPasswordLength => 120;

		/// <summary>
		/// In diesem Beispiel forcieren wir keine Passwortregeln
		/// </summary>
		public override int MinRequiredNonAlphanumericCharacters => 0;

		/// <summary>
		/// In diesem Beispiel forcieren wir keine Passwortregeln
		/// </summary>
		public override string PasswordStrengthRegularExpression => null;

		/// <summary>
		/// Agent names must be exactly 8 characters and passwords at least
		/// MinRequiredPasswordLength (120). providerUserKey must be an AgentType; anything else
		/// makes the cast throw.
		/// </summary>
		public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer,
			bool isApproved, object providerUserKey, out MembershipCreateStatus status)
		{
			if (string.IsNullOrWhiteSpace(username) || username.Length != 8)
			{
				status = MembershipCreateStatus.InvalidUserName;
				return null;
			}

			if (string.IsNullOrWhiteSpace(password) || password.Length < this.MinRequiredPasswordLength)
			{
				status = MembershipCreateStatus.InvalidPassword;
				return null;
			}

			// Identifier ist der Schlüssel deswegen darf er nur einfach in der Konfigdatei auftretten
			if (this.agents.ContainsKey(username))
			{
				status = MembershipCreateStatus.DuplicateUserName;
				return null;
			}

			var agent = new Agent
			{
				Identifier = username,
				Salt = new byte[64],
				Type = (AgentType)providerUserKey
			};

			// SaltGenerieren, ein Zufälliger Wert der zur Passwort-Hashberechnung mit dazu genommen wird
			using (var rng = System.Security.Cryptography.RandomNumberGenerator.Create())
			{
				// 64 random bytes per agent, so equal passwords give different hashes.
				agent.Salt = new byte[64];
				rng.GetBytes(agent.Salt);
			}

			// Berechne Hashwert
			agent.Hash = GetPasswordHash(agent.Salt, password);

			// Speichere Agent 
			this.agents.Add(username, agent);
			// Each change rewrites the whole file from the in-memory dictionary.
			this.SaveChanges();

			status = MembershipCreateStatus.Success;
			return agent.ToMembershipUser();
		}

		public override bool ChangePassword(string username, string oldPassword, string newPassword)
		{
			throw new NotSupportedException();
		}

		public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion,
			string newPasswordAnswer)
		{
			throw new NotSupportedException();
		}


		public override bool DeleteUser(string username, bool deleteAllRelatedData)
		{
			if (this.agents.Remove(username))
			{
				this.SaveChanges();
				return true;
			}
			return false;
		}

		public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords)
		{
			throw new NotSupportedException();
		}

		public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords)
		{
			throw new NotSupportedException();
		}

		public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords)
		{
			totalRecords = this.agents.Count();
			var collection = new MembershipUserCollection();

			// Pages are taken in key order, so pages stay stable between calls. For example
			// pageIndex 2 and pageSize 10 returns agents 21 to 30.
			foreach (var agent in this.agents.OrderBy(e => e.Key).Skip(pageIndex * pageSize).Take(pageSize).Select(e => e.Value.ToMembershipUser()))
			{
				collection.Add(agent);
			}
			return collection;
		}

		public override int GetNumberOfUsersOnline()
		{
			throw new NotSupportedException();
		}

		public override string GetPassword(string username, string answer)
		{
			throw new NotSupportedException();
		}

		public override MembershipUser GetUser(string username, bool userIsOnline)
		{
			if (!this.agents.TryGetValue(username, out var agent))
			{
				return null;
			}

			return agent.ToMembershipUser();
		}

		public override MembershipUser GetUser(object providerUserKey, bool userIsOnline)
		{
			throw new NotSupportedException();
		}

		public override string GetUserNameByEmail(string email)
		{
			throw new NotSupportedException();
		}

		public override string ResetPassword(string username, string answer)
		{
			throw new NotSupportedException();
		}

		public override bool UnlockUser(string userName)
		{
			throw new NotSupportedException();
		}

		public override void UpdateUser(MembershipUser user)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Prüft die Anmeldedaten eines Agenten
		/// </summary>
		/// <param name="username">Wer</param>
		/// <param name="password">Ist es</param>
		/// <returns>Authentifiziert</returns>
		public override bool ValidateUser(string username, string password)
		{
			// Blank input throws instead of returning false, so callers must filter it out before
			// calling.
			if (string.IsNullOrWhiteSpace(username))
			{
				throw new ArgumentNullException(nameof(username));
			}

			if (string.IsNullOrWhiteSpace(password))
			{
				throw new ArgumentNullException(nameof(password));
			}

			if (!this.agents.TryGetValue(username, out var agent))
			{
				return false;
			}

			return AreEqual(GetPasswordHash(agent.Salt, password), agent.Hash);
		}

		/// <summary>
		/// Berechnet den Passworthash aus einem Salt und dem Passwort
		/// </summary>
		private static byte[] GetPasswordHash(byte[] salt, string password)
		{
			// Hash is SHA-512 over the salt bytes followed by the UTF-8 password bytes; the order
			// must match the stored hashes.
			using (var algo = System.Security.Cryptography.SHA512.Create())
			{
				var passwordBuffer = System.Text.Encoding.UTF8.GetBytes(password);
				var dataToHash = salt.Concat(passwordBuffer).ToArray();
				return algo.ComputeHash(dataToHash);
			}
		}

		/// <summary>
		/// Speichert die Agenten
		/// </summary>
		private void SaveChanges()
		{
			//Agenten in einem Array
			//xml Serialisierung
			using (var stream = File.Open(this.path, FileMode.Create))
			{
				serializer.Serialize(stream, this.agents.Values.ToArray());
			}
		}

		/// <summary>
		/// Prüft 2 Byte Arrays auf Wertegleichheit
		/// </summary>
		private static bool AreEqual(byte[] a, byte[] b)
		{
			if (a == b)
			{
				return true;
			}

			if (a == null || b == null)
			{
				return false;
			}

			if (a.Length != b.Length)
			{
				return false;
			}

			for (var i = 0; i < a.Length; i++)
			{
				if (a[i] != b[i])
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Datenstruktur zum speichern
		/// </summary>
		[Serializable]
		public class Agent
		{
			public string Identifier { get; set; }

			public byte[] Hash { get; set; }

			public byte[] Salt { get; set; }

			public AgentType Type { get; set; }

			public MembershipUser ToMembershipUser()
			{
				return new AgentMembershipUser(this);
			}
		}

		/// <summary>
		/// Adapter
		/// </summary>
		public class AgentMembershipUser : MembershipUser
		{
			// Agent-Objekt
			private readonly Agent agent;

			public AgentMembershipUser(Agent agent)
			{
				this.agent = agent;
			}

			/// <summary>
			/// Die <see cref="AgentMembershipProvider"/> verwaltet Clients, deswegen ein schöner alias für im Client.
			/// </summary>
			public override string UserName => this.agent.Identifier;

			/// <summary>
			/// Ermöglicht das Prüfen des Agenten auf die Verbindbarkeit mit bestimmten Webservices.
			/// </summary>
			public AgentType Type => this.agent.Type;
		}
	}
}
