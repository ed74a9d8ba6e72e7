/*
 * Fetches all user groups in one remote call and maps each result row to a Group holding only its
 * name and id. An empty result gives an empty list, and a failed call throws because
 * ThrowOnReturnCode is set.
 */
using System.Collections.Generic;
using weldavik.Common.D3.Remote;
namespace weldavik.Common.D3.Domain {
    public class Group {
        /// <summary>
        /// Reads only the group name and id.
        /// </summary>
        private static Group FromTableRow(IApiTableRow row) {
            var g = new Group();
            g.Name = row["usergroup"];
            g.Id = row["group_id"];
            return g;
        }

        public static IList<Group> FetchAll(IApiConnector connector) {
            var req = connector.CreateCall();
            req.Function = "GetUserGroup";
            req.ThrowOnReturnCode = true;
            var resp = connector.Execute(req);
            var groups = new List<Group>();
            foreach (IApiTableRow row in resp.Table) {
                groups.Add(FromTableRow(row));
            }
            return groups;
        }

        public string Name { get; private set; }
        public string Id { get; private set; }
    }
}
