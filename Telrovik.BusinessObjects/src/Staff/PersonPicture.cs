using System;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Telrovik.BusinessObjects.Staff
{
    /// <summary>
    /// Asks for the picture of a person if it changed after After.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PersonPictureRequest
    {
        [DataMember]
        public int PersonId { get; set; }
        [DataMember]
        public DateTime? After { get; set; }
    }

    /// <summary>
    /// The picture of a person as a stream; HasChanged is false when the client's copy is current.
    /// </summary>
    [MessageContract]
    public class PersonPicture : IDisposable
    {
        [MessageHeader]
        public bool HasChanged { get; set; }
        [MessageBodyMember]
        public Stream FileByteStream { get; set; }
        public void Dispose() => FileByteStream?.Dispose();
    }
}
