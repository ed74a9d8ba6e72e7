/*
 * Holds the D3 connection and behaviour settings in an XML-serializable form, with value equality
 * over its scalar settings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using Telrovik.Archives.Common;

namespace Telrovik.Archives.D3
{
    public class D3ArchiveConfiguration : ArchiveConfiguration
    {
        /// <summary>
        /// D3Archive picks entries from this list by subclass: BelegDocumentType,
        /// RechnungDocumentType and RechnungslaufDocumentType.
        /// </summary>
        public List<DocumentType> DocumentTypes { get; set; } = new List<DocumentType>();
        /// <summary>
        /// Limits searches to the calendar year of the voucher date.
        /// </summary>
        public bool IncludeYear { get; set; }
        public string Archive { get; set; }

        /// <summary>
        /// Not serialized; CodePage carries it instead, and setting CodePage replaces it through
        /// Encoding.GetEncoding, which throws for an unknown code page.
        /// </summary>
        [XmlIgnore]
        public Encoding Encoding { get; set; } = Encoding.Default;

        public int CodePage
        {
            get => Encoding.CodePage;
            set => Encoding = Encoding.GetEncoding(value);
        }
        public string Hash { get; set; }
        public string Host { get; set; }
        public string Language { get; set; } = "049";
        public string Password { get; set; }
        public int Port { get; set; } = 3400;
        public string User { get; set; }
        /// <summary>
        /// Makes D3Archive skip SetData and ImportRechnungslauf, while searches still run.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Compares the scalar settings declared here; DocumentTypes is not part of the comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            var configuration = obj as D3ArchiveConfiguration;
            return configuration != null &&
                   IncludeYear == configuration.IncludeYear &&
                   Archive == configuration.Archive &&
                   EqualityComparer<Encoding>.Default.Equals(Encoding, configuration.Encoding) &&
                   CodePage == configuration.CodePage &&
                   Hash == configuration.Hash &&
                   Host == configuration.Host &&
                   Language == configuration.Language &&
                   Password == configuration.Password &&
                   Port == configuration.Port &&
                   User == configuration.User &&
                   ReadOnly == configuration.ReadOnly;
        }

        /// <summary>
        /// Combines the same properties as Equals, so equal configurations give equal hash codes;
        /// in the default unchecked context the multiplications wrap on overflow.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 45442064;
            hashCode = hashCode * -1521134295 + IncludeYear.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Archive);
            hashCode = hashCode * -1521134295 + EqualityComparer<Encoding>.Default.GetHashCode(Encoding);
            hashCode = hashCode * -1521134295 + CodePage.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Hash);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Host);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Language);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Password);
            hashCode = hashCode * -1521134295 + Port.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(User);
            hashCode = hashCode * -1521134295 + ReadOnly.GetHashCode();
            return hashCode;
        }
    }
}
