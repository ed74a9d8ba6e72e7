using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Telrovik.BusinessObjects.Archive
{
    /// <summary>
    /// Where the document of an invoice or booking lies in the archive.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(DocumentArchiveData))]
    [KnownType(typeof(PathArchiveData))]
    [KnownType(typeof(D3ArchiveData))]
    [KnownType(typeof(D3OneArchiveData))]
    [KnownType(typeof(WindreamArchiveData))]
    public class ArchiveData
    {
    }

    /// <summary>
    /// A document the server hands out by token (see GetDocument).
    /// </summary>
    [Serializable]
    [DataContract]
    public class DocumentArchiveData : ArchiveData
    {
        [DataMember]
        public string FileName { get; set; }
        [DataMember]
        public Guid Token { get; set; }
    }

    /// <summary>
    /// A document the client opens by path or URL.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PathArchiveData : ArchiveData
    {
        [DataMember]
        public string Path { get; set; }
        [DataMember]
        public bool OpenInternal { get; set; }

        /// <summary>
        /// True when Path is a file path rather than a web address.
        /// </summary>
        public bool IsFilePath => !Uri.TryCreate(Path, UriKind.Absolute, out Uri uri) || uri.IsFile;
    }

    [Serializable]
    [DataContract]
    public class D3ArchiveData : ArchiveData
    {
        [DataMember]
        public IEnumerable<string> DocumentIds { get; set; }
        [DataMember]
        public string Archive { get; set; }
        [DataMember]
        public string Hash { get; set; }
        [DataMember]
        public string Host { get; set; }
        [DataMember]
        public string Password { get; set; }
        [DataMember]
        public int Port { get; set; }
        [DataMember]
        public string User { get; set; }
    }

    [Serializable]
    [DataContract]
    public class D3OneArchiveData : ArchiveData
    {
        [DataMember]
        public string DocumentId { get; set; }
    }

    [Serializable]
    [DataContract]
    public class WindreamArchiveData : ArchiveData
    {
        [DataMember]
        public string FileName { get; set; }
        [DataMember]
        public string Path { get; set; }
    }

    /// <summary>
    /// What an invoice agent needs to know of the archive to collect invoices.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(D3RechnungConfigurationData))]
    [KnownType(typeof(WindreamRechnungConfigurationData))]
    public abstract class ArchiveRechnungConfigurationData
    {
    }

    [Serializable]
    [DataContract]
    public class D3RechnungConfigurationData : ArchiveRechnungConfigurationData
    {
        [DataMember]
        public Dictionary<string, int> PropertyDictionary { get; set; }
        [DataMember]
        public string DocTypeShort { get; set; }
        [DataMember]
        public Dictionary<int, string> Filters { get; set; }
    }

    [Serializable]
    [DataContract]
    public class WindreamRechnungConfigurationData : ArchiveRechnungConfigurationData
    {
        [DataMember]
        public int RechnungDocumentTypeId { get; set; }
        [DataMember]
        public Dictionary<string, string> PropertyMapping { get; set; }
        [DataMember]
        public Dictionary<string, object> FixedValues { get; set; }
    }
}
