/*
 * File stream that deletes its file once the stream is closed.
 */
using System.IO;

namespace Telrovik.Archives.Store
{
    public class DeleteFileAfterStream : FileStream
    {
        public DeleteFileAfterStream(string path) : base(path, FileMode.Open)
        {
        }

        public override void Close()
        {
            // The handle has to be released before deleting, because an open file may not be
            // deletable.
            base.Close();
            File.Delete(Name);
        }
    }
}
