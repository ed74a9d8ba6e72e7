/*
 * Holds a file download request; ApiConnector.Download writes each field at a fixed width, sending
 * ForceJuke and Compress as raw bytes.
 */
namespace weldavik.Common.D3.Remote {
    class RetFilePacket {
        public string User;
        public byte ForceJuke;
        public string Key;
        public string Server;
        public string LogiVerz;
        public string FileName;
        public string Crypt;
        public string Start;
        public string Length;
        public byte Compress;
    }
}
