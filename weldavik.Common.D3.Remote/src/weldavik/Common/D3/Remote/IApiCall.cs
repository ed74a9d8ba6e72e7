/*
 * Describes one remote function call: a function name, a list of export parameter names, import
 * key-value pairs, and a table given either as a raw stream or as an IApiTable, plus flags for
 * table compression, return-table interpretation and throwing on a return code.
 */
using System.Collections.Generic;
using System.IO;

namespace weldavik.Common.D3.Remote {
    public interface IApiCall {
        string Function { get; set; }
        IList<string> ExportParameters { get; }
        IDictionary<string,string> ImportParameters { get; }
        Stream TableStream { get; set; }
        IApiTable Table { get; set; }

        IApiTable CreateTable();
        bool CompressTable { get; set; }
        bool InterpretReturnTable { get; set; }
        bool ThrowOnReturnCode { get; set; }
    }
}
