/*
 * Holds the connection settings (host, port, user, archive, language, version and text encoding),
 * creates calls, executes them into responses, and downloads a file into a stream the caller
 * supplies; the password can be set but never read back.
 */
using System.IO;
using System.Text;

namespace weldavik.Common.D3.Remote {
    public interface IApiConnector {
        IApiResponse Execute(IApiCall call);
        IApiCall CreateCall();
        void Download(string fileName, string status, string key, Stream toStream);

        Encoding Encoding { get; set; }
        string Host { get; set; }
        int Port { get; set; }
        string User { get; set; }
        string Password { set; }
        string Archive { get; set; }
        string Language { get; set; }
        string Version { get; set; }
    }
}
