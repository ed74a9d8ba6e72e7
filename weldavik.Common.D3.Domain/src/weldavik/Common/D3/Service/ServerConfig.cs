/*
 * Reads one server configuration flag through the connector and keeps it per instance, so only the
 * first read sends a request.
 */
using System.Linq;
using weldavik.Common.D3.Remote;

namespace weldavik.Common.D3.Service {
    /// <summary>
    /// Fetches configuration variables from config and caches them.
    /// </summary>
    public class ServerConfig {
        private IApiConnector connector;

        /// <summary>
        /// Null until the first lookup has completed.
        /// </summary>
        private bool? suffixDreiziffrig = null;

        public ServerConfig(IApiConnector connector) {
            this.connector = connector;
        }

        public bool SuffixAbhArchivDreiziffrig {
            get {
                if (suffixDreiziffrig.HasValue) return suffixDreiziffrig.Value;

                // Sends a one-row table naming the variable; the first row of the answer carries
                // its content, and only "1" counts as true.
                IApiCall req = connector.CreateCall();
                req.Function = "GetValueForConfigVariables";
                req.ThrowOnReturnCode = true;
                req.Table = new ApiTable();
                req.Table.AddField("variable_name", 50);
                req.Table.AddRow();
                req.Table.SetField("variable_name", "SUFFIX_ABH_ARCHIV_DREIZIFFRIG");
                IApiResponse resp = connector.Execute(req);

                resp.Table.First();
                suffixDreiziffrig = resp.Table.CurrentRow["variable_content"] == "1";
                return suffixDreiziffrig.Value;
            }
        }
    }
}
