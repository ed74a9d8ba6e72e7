/*
 * Holds the server, identity, path and document-type settings for a Windream archive, with value
 * equality. Equals and GetHashCode compare the same five values: server name, identity, remote
 * path, unsafe characters and escape character. DocumentTypes plays no part in either, so two
 * configurations that differ only in their document types count as equal. UserIdentity has its own
 * value equality over its four attributes, and the outer comparison uses it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Telrovik.Archives.Common;

namespace Telrovik.Archives.Windream
{
    /// <summary>
    /// Konfigurationsobjekt des Windream-Archivs.
    /// </summary>
    public class WindreamArchiveConfiguration : ArchiveConfiguration
    {
        public string ServerName { get; set; }
        /// <summary>
        /// Compared by value through UserIdentity.Equals rather than by reference.
        /// </summary>
        public UserIdentity Identity { get; set; }
        /// <summary>
        /// Not included in Equals or GetHashCode.
        /// </summary>
        public List<WindreamDocumentType> DocumentTypes { get; set; }
        public string RemotePath { get; set; }

        /// <summary>
        /// The default lists three characters: backslash, question mark and asterisk.
        /// </summary>
        public string UnsafeChars { get; set; } = "\\?*";

        /// <summary>
        /// Marker for directories that should be queried, even if they do not exist (from the end of the user
        /// defined path until the marker directory)
        /// </summary>
        public char EscapeChar { get; set; }

        /// <summary>
        /// Initialisiert die Konfiguration.
        /// </summary>
        public WindreamArchiveConfiguration()
        {
        }

        public override bool Equals(object obj)
        {
            var configuration = obj as WindreamArchiveConfiguration;
            // Comparing strings with == means an ordinal, case-sensitive match, and two null
            // identities count as equal.
            return configuration != null &&
                   ServerName == configuration.ServerName &&
                   EqualityComparer<UserIdentity>.Default.Equals(Identity, configuration.Identity) &&
                   RemotePath == configuration.RemotePath &&
                   UnsafeChars == configuration.UnsafeChars &&
                   EscapeChar == configuration.EscapeChar;
        }

        public override int GetHashCode()
        {
            // Each step multiplies the running value by -1521134295 and adds the next field's
            // hash, so field order matters. Overflow wraps silently in the default unchecked
            // context, and null strings or a null identity add 0.
            var hashCode = -1257518781;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ServerName);
            // Uses UserIdentity.GetHashCode, so objects that are equal under Equals also hash
            // alike.
            hashCode = hashCode * -1521134295 + EqualityComparer<UserIdentity>.Default.GetHashCode(Identity);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(RemotePath);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(UnsafeChars);
            hashCode = hashCode * -1521134295 + EscapeChar.GetHashCode();
            return hashCode;
        }

        #region UserIdentity

        /// <summary>
        /// Identität für Windream-Archiv
        /// </summary>
        public class UserIdentity
        {
            [XmlAttribute]
            public string ServerName { get; set; }

            [XmlAttribute]
            public string Domain { get; set; }

            [XmlAttribute]
            public string User { get; set; }

            [XmlAttribute]
            public string Password { get; set; }

            public override bool Equals(object obj)
            {
                var identity = obj as UserIdentity;
                // All four attributes must match exactly, the password included, for two
                // identities to be equal.
                return identity != null &&
                       ServerName == identity.ServerName &&
                       Domain == identity.Domain &&
                       User == identity.User &&
                       Password == identity.Password;
            }

            public override int GetHashCode()
            {
                // Combined the same way as the outer hash, starting from a different seed, and
                // null attributes add 0.
                var hashCode = -23992884;
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ServerName);
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Domain);
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(User);
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Password);
                return hashCode;
            }
        }

        #endregion
    }
}
