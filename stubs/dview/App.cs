// Stand-in for the d.3 viewer's COM automation object (dview.App). The viewer program is not
// rebuilt here: the stand-in keeps what it is handed and uses a folder of this machine as the
// viewer's temp folder.
using System.Collections.Generic;
using System.IO;

namespace dview
{
    public class App
    {
        private readonly string tempPath = Path.Combine(Path.GetTempPath(), "dview");

        public bool Persistent { get; private set; }

        public string LoginData { get; private set; }

        public List<string> Commands { get; } = new List<string>();

        public void SetPersistent(bool persistent) { Persistent = persistent; }

        public void SetLoginData(string loginData) { LoginData = loginData; }

        public void DDE_Execute(string command) { Commands.Add(command); }

        public string GetTempPath()
        {
            Directory.CreateDirectory(tempPath);
            return tempPath;
        }
    }
}
