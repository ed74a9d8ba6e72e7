using System.Runtime.Serialization;

namespace Telrovik.BusinessObjects.Rechnung
{
    /// <summary>
    /// Sent when a duplicate of the invoice was already handed to accounting.
    /// </summary>
    [DataContract]
    public class DuplicateRechnungTransferredFault
    {
        [DataMember]
        public string Sequenznummer { get; set; }
    }
}
