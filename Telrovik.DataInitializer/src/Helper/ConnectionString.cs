using System.Collections.Generic;

namespace Telrovik.DataInitializer.Helper
{
    /// <summary>
    /// A class that saves data about a database. Used for SQL Server.
    /// </summary>
    public class ConnectionString
    {
        /// <summary>
        /// Gets or sets the type of connection.
        /// </summary>
        public ConnectionType Connection { get; set; }
        /// <summary>
        /// Gets or sets the type of security.
        /// </summary>
        public SecurityType Security { get; set; }
        /// <summary>
        /// Gets or sets the username used if security is not integrated.
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// Gets or sets the pssword used if security is not integrated.
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// Gets or sets the address for accessing the server.
        /// </summary>
        public string ServerAddress { get; set; }
        /// <summary>
        /// Gets or sets the database to import the data into.
        /// </summary>
        public string Database { get; set; }
        /// <summary>
        /// Gets the full connection string built from the given information.
        /// </summary>
        public string FullConnectionString
        {
            get
            {
                // The protocol prefix and colon are always written, for example "Data
                // Source=tcp:srv;Initial Catalog=db;Integrated Security=True".
                return "Data Source=" + GetProtocollPrePart() + ":" + ServerAddress + ";Initial Catalog=" + Database + ";" + GetSecurityPart();
            }
            set
            {
                AnalyzeAndSplitConnectionString(value);
            }
        }
        /// <summary>
        /// Gets the censored connection string built from the given information.
        /// </summary>
        public string CensoredConnectionString
        {
            get
            {
                // Same layout as FullConnectionString, but with the password masked for display.
                return "Data Source=" + GetProtocollPrePart() + ":" + ServerAddress + ";Initial Catalog=" + Database + ";" + GetCensoredSecurityPart();
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="ConnectionString"/>.
        /// </summary>
        public ConnectionString()
        {

        }

        /// <summary>
        /// Creates a new instance of <see cref="ConnectionString"/>
        /// with a given full connection string to analyze.
        /// </summary>
        /// <param name="fullconnectionString">The full connection string to analyze.</param>
        public ConnectionString(string fullconnectionString)
        {
            AnalyzeAndSplitConnectionString(fullconnectionString);
        }

        /// <summary>
        /// Creates a new instance of <see cref="ConnectionString"/>
        /// with all needed data.
        /// </summary>
        /// <param name="username">The username used for connection.</param>
        /// <param name="password">The password used for connection.</param>
        /// <param name="serveradress">The address of the server to connect to.</param>
        /// <param name="connection">The type of connection.</param>
        /// <param name="security">The type of security.</param>
        public ConnectionString(string username, string password, string serveradress, ConnectionType connection, SecurityType security)
        {
            Username = username;
            Password = password;
            ServerAddress = serveradress;
            Connection = connection;
            Security = security;
        }

        string GetSecurityPart()
        {
            if (Security == SecurityType.NonIntegrated)
            {
                return "User Id=" + Username + ";Password=" + Password;
            }
            else if (Security == SecurityType.Integrated)
            {
                return "Integrated Security=True";
            }
            return string.Empty;
        }

        string GetCensoredSecurityPart()
        {
            if (Security == SecurityType.NonIntegrated)
            {
                // Writes one asterisk per password character, or three when no password is set.
                // For example, a five-character password shows as "*****".
                return "User Id=" + Username + ";Password=" + new string('*', Password?.Length ?? 3);
            }
            else if (Security == SecurityType.Integrated)
            {
                return "Integrated Security=True";
            }
            return string.Empty;
        }

        /// <summary>
        /// These four prefixes are the same ones AnalyzeAndSplitConnectionString recognises, so a
        /// parsed string round-trips.
        /// </summary>
        string GetProtocollPrePart()
        {
            switch (Connection)
            {
                case ConnectionType.NamedPipe:
                    return "np";
                case ConnectionType.NamedServices:
                    return "ns";
                case ConnectionType.SharedMemory:
                    return "lpc";
                case ConnectionType.TcpIp:
                    return "tcp";
            }
            return string.Empty;
        }

        /// <summary>
        /// Parses "key=value;" parts. Keys are lower-cased and values keep their case. Only data
        /// source, initial catalog, user id and password are used, and other keys are ignored.
        /// </summary>
        void AnalyzeAndSplitConnectionString(string fullconectionString)
        {
            string[] containment = fullconectionString.Split(';');

            Dictionary<string, string> Containments = new Dictionary<string, string>();

            foreach (string cont in containment)
            {
                var vals = cont.Split('=');
                if (vals.Length == 2)
                {
                    // A key that appears twice makes Dictionary.Add throw ArgumentException. A
                    // trailing ';' stores an empty part under the empty key.
                    Containments.Add(vals[0].Trim().ToLower(), vals[1]);
                }
                else if (vals.Length == 1)
                {
                    Containments.Add(vals[0].ToLower(), string.Empty);
                }
            }

            if (Containments.ContainsKey("data source"))
            {
                // Only the "prefix:server" shape is split. The prefix match is case-sensitive, and
                // an unknown prefix leaves Connection unchanged. Any other shape is kept whole as
                // ServerAddress.
                string[] source = Containments["data source"].Split(':');
                if (source.Length == 2)
                {
                    switch (source[0])
                    {
                        case "tcp":
                            Connection = ConnectionType.TcpIp;
                            break;
                        case "ns":
                            Connection = ConnectionType.NamedServices;
                            break;
                        case "lpc":
                            Connection = ConnectionType.SharedMemory;
                            break;
                        case "np":
                            Connection = ConnectionType.NamedPipe;
                            break;
                    }
                    ServerAddress = source[1];
                }
                else
                {
                    ServerAddress = Containments["data source"];
                }
            }

            if (Containments.ContainsKey("initial catalog"))
            {
                Database = Containments["initial catalog"];
            }
            if (Containments.ContainsKey("user id"))
            {
                Username = Containments["user id"];
            }
            if (Containments.ContainsKey("password"))
            {
                Password = Containments["password"];
            }
            // Security changes only when user id and password are both present or both absent.
            // With just one of them, it keeps its previous value.
            if (!Containments.ContainsKey("user id") && !Containments.ContainsKey("password"))
            {
                Security = SecurityType.Integrated;
            }
            if (Containments.ContainsKey("user id") && Containments.ContainsKey("password"))
            {
                Security = SecurityType.NonIntegrated;
            }
        }

        /// <summary>
        /// Checks whether neccessary data is given to build a full connection string.
        /// </summary>
        /// <returns>Returns <see cref="true"/> if full connection string can be built, otherwise <see cref="false"/>.</returns>
        public bool IsValidConnectionString()
        {
            // These literals are treated as unfilled template values and rejected like empty ones.
            if (string.IsNullOrEmpty(Database) || Database.Equals("SchemaName"))
                return false;

            if (string.IsNullOrEmpty(ServerAddress) || ServerAddress.Equals("ServerAdresse"))
                return false;

            return true;
        }

        /// <summary>
        /// Checks whether a password is needed (if security is not integrated) and was added via constructor or properties.
        /// </summary>
        /// <returns>Returns <see cref="true"/> if security doesn't require a password or a password was set, otherwise <see cref="false"/>.</returns>
        public bool HasPassword()
        {
            if (Security == SecurityType.NonIntegrated && string.IsNullOrEmpty(Password))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks whether a username is needed (if security is not integrated) and was added via constructor or properties.
        /// </summary>
        /// <returns>Returns <see cref="true"/> if security doesn't require a username or a username was set, otherwise <see cref="false"/>.</returns>
        public bool HasUsername()
        {
            if (Security == SecurityType.NonIntegrated && string.IsNullOrEmpty(Username))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Equality compares the rebuilt full strings, password included. Differences in key
        /// spelling or ignored keys therefore do not matter.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ConnectionString))
                return false;
            return (obj as ConnectionString).FullConnectionString.Equals(this.FullConnectionString);
        }

        /// <summary>
        /// Follows Equals and changes whenever a property changes, so an instance used as a
        /// dictionary key must not be mutated.
        /// </summary>
        public override int GetHashCode()
        {
            return this.FullConnectionString.GetHashCode();
        }
    }
}
