// Stand-in for the windream object stream: reads and writes the document file of the store folder.
using System.IO;

namespace WINDREAMLib
{
    public class WMStream : WMOTOOLLib.IWMStream
    {
        private readonly string path;
        private readonly bool writable;
        private long position;

        internal WMStream(string path, bool writable)
        {
            this.path = path;
            this.writable = writable;
        }

        public int GetSize() => (int)new FileInfo(path).Length;

        public object Read(int count)
        {
            using (var file = File.OpenRead(path))
            {
                file.Position = position;
                var buffer = new byte[count];
                var read = file.Read(buffer, 0, count);
                position += read;
                if (read < count)
                    System.Array.Resize(ref buffer, read);
                return buffer;
            }
        }

        public void Write(object data)
        {
            if (!writable)
                throw new System.Runtime.InteropServices.COMException("Der Stream ist nur zum Lesen geöffnet.");
            var bytes = (byte[])data;
            using (var file = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write))
            {
                file.Position = position;
                file.Write(bytes, 0, bytes.Length);
                position += bytes.Length;
                file.SetLength(position);
            }
        }
    }
}
