// Stand-in for WMOTOOLLib (windream tool library): the file import into a windream object stream
// and the user identity for a login.
using System.IO;

namespace WMOTOOLLib
{
    public interface IWMStream
    {
        void Write(object data);
    }

    public class WMUserIdentity
    {
        public string aServerName { get; set; }

        public string aDomain { get; set; }

        public string aUserName { get; set; }

        public string aPassword { get; set; }
    }

    public interface WMFileIO
    {
        IWMStream aWMStream { get; set; }

        string bstrOriginalFileName { get; set; }

        void ImportOriginal(bool deleteOriginal);
    }

    public class WMFileIOClass : WMFileIO
    {
        public IWMStream aWMStream { get; set; }

        public string bstrOriginalFileName { get; set; }

        /// <summary>
        /// Copies the original file into the stream, deleting the original afterwards if asked to.
        /// </summary>
        public void ImportOriginal(bool deleteOriginal)
        {
            aWMStream.Write(File.ReadAllBytes(bstrOriginalFileName));
            if (deleteOriginal)
                File.Delete(bstrOriginalFileName);
        }
    }
}
