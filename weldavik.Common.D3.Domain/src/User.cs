/*
 * Loads user accounts through the remote GetUser function and copies each row's columns into a
 * User. CurrentUser asks for the connector's own user and reads only the first row. AllUsers asks
 * for every user except the system account and maps every row. Both set ThrowOnReturnCode, so a
 * failed call throws rather than returning.
 */
using System.Collections.Generic;
using System.Linq;
using weldavik.Common.D3.Remote;

namespace weldavik.Common.D3.Domain {
    /// <summary>
    /// Read-only view of a user row; built only by the static fetch methods.
    /// </summary>
    public class User {
        /// <summary>
        /// Copies the columns one to one; no value is parsed here.
        /// </summary>
        private static User FromTableRow(IApiTableRow row) {
            var u = new User();
            u.Username = row["username_dms"];
            u.UsernameLong = row["username_dms_long"];
            u.Plant = row["plant"];
            u.Department = row["department"];
            u.RealName = row["realname"];
            u.Email = row["email"];
            u.Phone = row["phone"];
            // True only for the exact value "1"; any other value, including empty, gives false.
            u.CheckedOut = row["checkout_flag"] == "1";
            u.CheckoutText = row["checkout_text"];
            u.OptField1 = row["opt_field_1"];
            u.OptField2 = row["opt_field_2"];
            u.OptField3 = row["opt_field_3"];
            u.OptField4 = row["opt_field_4"];
            u.OptField5 = row["opt_field_5"];
            u.OptField6 = row["opt_field_6"];
            u.OptField7 = row["opt_field_7"];
            u.OptField8 = row["opt_field_8"];
            u.OptField9 = row["opt_field_9"];
            u.OptField10 = row["opt_field_10"];
            u.Superior = row["superior"];
            u.Substitution = row["substitution"];

            return u;
        }


        public static User CurrentUser(IApiConnector connector) {
            var req = connector.CreateCall();
            req.Function = "GetUser";
            // The user name comes from the connector, so the result depends on which user the
            // connector is set up with.
            req.ImportParameters.Add("user", connector.User);
            req.ThrowOnReturnCode = true;
            var resp = connector.Execute(req);
            // Returns null if no row matches the connector's user.
            if (!resp.Table.First()) return null;
            // First has moved the cursor to the first row, so CurrentRow is that row; any further
            // rows are ignored.
            return FromTableRow(resp.Table.CurrentRow);
        }

        public static IList<User> AllUsers(IApiConnector connector) {
            var req = connector.CreateCall();
            req.Function = "GetUser";
            // Passing "1" for no_sysuser leaves out the SYSUSER account.
            req.ImportParameters["no_sysuser"] = "1"; // exclude the SYSUSER user.
            req.ThrowOnReturnCode = true;
            var resp = connector.Execute(req);
            // Returns null rather than an empty list when no users come back.
            if (!resp.Table.First()) return null;
            // Enumerates the whole table, so it does not depend on the cursor position set by
            // First.
            return resp.Table.Select(row => FromTableRow(row)).ToList();
        }

        /// <summary>
        /// Setters are private, so these values are set only by FromTableRow.
        /// </summary>
        public string Username { get; private set; }
        public string UsernameLong { get; private set; }
        public string Plant { get; private set; }
        public string Department { get; private set; }
        public string RealName { get; private set; }
        public string Email { get; private set; }
        public string Phone { get; private set; }
        public bool CheckedOut { get; private set; }
        public string CheckoutText { get; private set; }
        public string OptField1 { get; private set; }
        public string OptField2 { get; private set; }
        public string OptField3 { get; private set; }
        public string OptField4 { get; private set; }
        public string OptField5 { get; private set; }
        public string OptField6 { get; private set; }
        public string OptField7 { get; private set; }
        public string OptField8 { get; private set; }
        public string OptField9 { get; private set; }
        public string OptField10 { get; private set; }
        public string Superior { get; private set; }
        public string Substitution { get; private set; }
    }
}
