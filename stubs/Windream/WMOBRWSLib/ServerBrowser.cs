// Stand-in for WMOBRWSLib.ServerBrowser (windream server browser): the client's server settings.
// A server and its alias are the path of its store folder; the current server is taken from the
// environment variable WINDREAM_SERVER.
using System;
using System.Runtime.InteropServices;

namespace WMOBRWSLib
{
    public class ServerBrowser
    {
        public string GetCurrentServer() =>
            Environment.GetEnvironmentVariable("WINDREAM_SERVER") ?? throw new COMException("Es ist kein windream-Server eingestellt.");

        public string GetCurrentAlias() => GetCurrentServer();

        public string GetAliasList(string serverType, ref object server, int flags) => (string)server;

        /// <summary>
        /// "RemotePath" is the folder the documents are reached under, the store folder itself.
        /// </summary>
        public string GetServerValue(string alias, string valueName, int flags)
        {
            if (valueName != "RemotePath")
                throw new COMException($"Der Servereintrag '{valueName}' existiert nicht.");
            return new WINDREAMLib.WMStore(alias).Root;
        }
    }
}
