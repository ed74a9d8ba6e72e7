// Stand-in for part of the archive vendor's d3login COM type library (the login manager that
// hands out the logged-in user's connection data). There is no COM here: ManagerClass can be
// compiled against, not created. Members: those that weldavik.Common.D3.Remote.ApiConnector reads.
using System.Runtime.InteropServices;

namespace d3login
{
    [ComImport]
    [Guid("A68A5668-1288-11D3-8D52-080009FD5C55")]
    [CoClass(typeof(ManagerClass))]
    public interface Manager : IManager
    {
        string hostname { get; }
        int port { get; }
        string user { get; }
        string Server { get; }
        string language { get; }
        string this[string key] { get; }
    }
}
