/*
 * Collects everything one remote function call needs: the function name, named import values, the
 * names of export values to request, and an optional table given either as an ApiTable or as a raw
 * stream. ApiConnector.Execute reads it to build the request and uses its flags to decide on
 * compression, on table parsing and on whether a bad return code throws.
 */
using System.Collections.Generic;
using System.IO;

namespace weldavik.Common.D3.Remote {
    public class ApiCall : IApiCall {
        private List<string> _exportParameters;
        private Dictionary<string, string> _importParameters;
        public ApiCall() {
            _exportParameters = new List<string>();
            _importParameters = new Dictionary<string, string>();

            TableStream = null;

            // Both flags default to true, while ThrowOnReturnCode stays false unless set.
            CompressTable = true;
            InterpretReturnTable = true;
        }

        public string Function { get; set; }

        public IList<string> ExportParameters {
            get {
                return _exportParameters;
            }
        }

        public IDictionary<string, string> ImportParameters {
            get {
                return _importParameters;
            }
        }

        public Stream TableStream { get; set; }

        public IApiTable Table {
            get;
            set;
        }

        public IApiTable CreateTable() {
            Table = new ApiTable();
            return Table;
        }

        public bool CompressTable { get; set; }

        public bool InterpretReturnTable { get; set; }

        public bool ThrowOnReturnCode { get; set; }
    }
}
