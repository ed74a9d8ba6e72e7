// Stand-in for WMCNNCTDLLLib.WMConnect (windream connection library): logs sessions in to the
// windream server, here the store folder named by ServerName.
using System;
using WINDREAMLib;

namespace WMCNNCTDLLLib
{
    public class WMConnect
    {
        public string ServerName { get; set; }

        public string MinReqVersion { get; set; }

        public int ModuleId { get; set; }

        /// <summary>
        /// Logs a new session in as the given user.
        /// </summary>
        public WMSession LoginSession(WMOTOOLLib.WMUserIdentity identity)
        {
            var session = new WMSession();
            session.Login(new WMStore(ServerName), string.IsNullOrEmpty(identity.aDomain) ? identity.aUserName : identity.aDomain + "\\" + identity.aUserName);
            return session;
        }

        /// <summary>
        /// Logs an existing session in as the current user.
        /// </summary>
        public void LoginSession2(WMSession session)
        {
            session.Login(new WMStore(ServerName), Environment.UserName);
        }
    }
}
