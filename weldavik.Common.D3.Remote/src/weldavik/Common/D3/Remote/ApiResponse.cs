/*
 * Holds what Receive parsed from a reply packet: header echoes such as function, user and archive,
 * the numeric return code, the import and export parameter maps, and the table. The setters are
 * internal, so only this assembly fills it.
 */
using System.Collections.Generic;
using System.IO;

namespace weldavik.Common.D3.Remote {
    public class ApiResponse : IApiResponse {
        private Dictionary<string, string> _exportParameters;
        private Dictionary<string, string> _importParameters;

        public ApiResponse() {
            _exportParameters = new Dictionary<string, string>();
            _importParameters = new Dictionary<string, string>();

            TableStream = null;
            Table = null;
        }

        #region Implementation of IApiResponse

        public string Function { get; internal set; }
        public string User { get; internal set; }
        public string Archive { get; internal set; }
        public string Language { get; internal set; }
        public string Version { get; internal set; }
        public int ReturnCode { get; internal set; }
        public IDictionary<string, string> ExportParameters {
            get {
                return _exportParameters;
            }
        }

        public IDictionary<string, string> ImportParameters {
            get {
                return _importParameters;
            }
        }

        /// <summary>
        /// Set only when the table was not interpreted; Table then stays null.
        /// </summary>
        public Stream TableStream { get; internal set; }

        public IApiTable Table { get; internal set; }

        /// <summary>
        /// True whenever interpretation was requested, even if no table data came back.
        /// </summary>
        public bool HasD3Table { get; internal set; }

        #endregion
    }
}
