/*
 * Read-only result of an executed call: it carries the function, user, archive, language and
 * version, a return code, and export and import parameters. Unlike the call's list, its export
 * parameters form a dictionary. Any table is exposed as a stream or as an IApiTable.
 */
using System.Collections.Generic;
using System.IO;

namespace weldavik.Common.D3.Remote {
    public interface IApiResponse {
        string Function { get; }
        string User { get; }
        string Archive { get; }
        string Language { get; }
        string Version { get; }
        int ReturnCode { get; }
        IDictionary<string, string> ExportParameters { get; }
        IDictionary<string, string> ImportParameters { get; }
        Stream TableStream { get; }
        IApiTable Table { get; }
        bool HasD3Table { get; }
    }
}
