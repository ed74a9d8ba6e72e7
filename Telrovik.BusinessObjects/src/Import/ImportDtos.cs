using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Telrovik.BusinessObjects.Import
{
    /// <summary>
    /// A parser for booking import files.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ImportParserInfo
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public bool IsDefault { get; set; }
        [DataMember]
        public IEnumerable<string> FileExtensions { get; set; }
        public override string ToString() => Name;
    }

    /// <summary>
    /// An import file sent as a stream with the name of its parser.
    /// </summary>
    [MessageContract]
    public class ImportUpload
    {
        public ImportUpload() { }
        public ImportUpload(string parserName, Stream data) { ParserName = parserName; Data = data; }
        [MessageHeader(MustUnderstand = true)]
        public string ParserName { get; set; }
        [MessageBodyMember(Order = 1)]
        public Stream Data { get; set; }
    }
}
