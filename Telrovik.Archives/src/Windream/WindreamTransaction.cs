using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using WINDREAMLib;
using WMCNNCTDLLLib;
using WMOTOOLLib;

namespace Telrovik.Archives.Windream
{
    /// <summary>
    /// A windream session logged in for one archive call; Dispose logs it out.
    /// </summary>
    class WindreamTransaction : IDisposable
    {
        private readonly WMSession session;

        /// <summary>
        /// Logs in as the configured user.
        /// </summary>
        public WindreamTransaction(WMConnect connector, WindreamArchiveConfiguration.UserIdentity identity)
        {
            session = connector.LoginSession(new WMUserIdentity
            {
                aServerName = identity.ServerName,
                aDomain = identity.Domain,
                aUserName = identity.User,
                aPassword = identity.Password
            });
        }

        /// <summary>
        /// Logs a session of the given COM type in as the current user.
        /// </summary>
        public WindreamTransaction(WMConnect connector, Type sessionType)
        {
            session = (WMSession)Activator.CreateInstance(sessionType);
            connector.LoginSession2(session);
        }

        public WMSearch CreateSearch(WMEntity entity) => session.CreateWMSearch(entity);

        public WMObject GetWMObjectByPath(WMEntity entity, string path) => session.GetWMObjectByPath(entity, path);

        public WMObject GetNewObject(string path, WMEntity entity) => session.GetNewWMObjectFS(entity, path, 0);

        public WMObject GetAttributeByName(string name) => session.GetWMObjectByName(WMEntity.WMEntityAttribute, name);

        public IEnumerable<WMObject> GetWMObjectTypes(WMEntity entity) => session.GetWMObjectTypes(entity).Cast<WMObject>();

        /// <summary>
        /// Null when windream knows no object type of that name.
        /// </summary>
        public WMObject GetObjectTypeByName(string name)
        {
            try
            {
                return session.GetWMObjectByName(WMEntity.WMEntityObjectType, name);
            }
            catch (COMException)
            {
                return null;
            }
        }

        /// <summary>
        /// Creates the missing folders of the path from the top down.
        /// </summary>
        public void CreateFolder(string path)
        {
            var current = string.Empty;
            foreach (var part in path.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                current += "\\" + part;
                try
                {
                    session.GetWMObjectByPath(WMEntity.WMEntityFolder, current);
                }
                catch (COMException)
                {
                    session.GetNewWMObjectFS(WMEntity.WMEntityFolder, current, 0);
                }
            }
        }

        public void Dispose()
        {
            session.Logout();
        }
    }
}
