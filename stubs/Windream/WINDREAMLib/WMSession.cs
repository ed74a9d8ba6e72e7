// Stand-in for WINDREAMLib.WMSession: a logged-in session on a store folder (WMStore).
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace WINDREAMLib
{
    public interface IWMSession
    {
        WMSearch CreateWMSearch(WMEntity entity);
    }

    public interface IWMSession2 : IWMSession
    {
        WMObject GetWMObjectByName(WMEntity entity, string name);
    }

    public class WMSession : IWMSession2
    {
        private WMStore store;

        internal WMStore Store => store ?? throw new COMException("Die Sitzung ist nicht angemeldet.");

        internal string UserName { get; private set; }

        internal void Login(WMStore store, string userName)
        {
            this.store = store;
            UserName = userName;
        }

        public void Logout()
        {
            store = null;
        }

        public WMSearch CreateWMSearch(WMEntity entity) => new WMSearch(this, entity);

        public WMObject GetWMObjectByName(WMEntity entity, string name)
        {
            switch (entity)
            {
                case WMEntity.WMEntityObjectType:
                    return WMObject.ObjectType(this, Store.GetObjectType(name));
                case WMEntity.WMEntityAttribute:
                    return WMObject.Attribute(this, Store.GetAttribute(name));
                default:
                    throw new COMException($"Die Suche nach {entity} über den Namen wird nicht unterstützt.");
            }
        }

        public WMObject GetWMObjectByPath(WMEntity entity, string path)
        {
            var localPath = Store.ToLocalPath(path);
            if (entity == WMEntity.WMEntityDocument && File.Exists(localPath))
                return WMObject.Document(this, localPath);
            if (entity == WMEntity.WMEntityFolder && Directory.Exists(localPath))
                return WMObject.Folder(this, localPath);
            throw new COMException($"Das Objekt '{path}' existiert nicht.");
        }

        /// <summary>
        /// Creates the document (an empty file with its attribute file) or folder at once.
        /// </summary>
        public WMObject GetNewWMObjectFS(WMEntity entity, string path, int flags)
        {
            var localPath = Store.ToLocalPath(path);
            if (File.Exists(localPath) || Directory.Exists(localPath))
                throw new COMException($"Das Objekt '{path}' existiert bereits.");
            if (!Directory.Exists(Path.GetDirectoryName(localPath)))
                throw new COMException($"Der Ordner für '{path}' existiert nicht.");
            switch (entity)
            {
                case WMEntity.WMEntityFolder:
                    Directory.CreateDirectory(localPath);
                    return WMObject.Folder(this, localPath);
                case WMEntity.WMEntityDocument:
                    File.WriteAllBytes(localPath, new byte[0]);
                    new XElement("Object", new XAttribute("Created", WMStore.Format(DateTime.Now))).Save(localPath + WMStore.AttributeFileExtension);
                    return WMObject.Document(this, localPath);
                default:
                    throw new COMException($"Objekte vom Typ {entity} können nicht angelegt werden.");
            }
        }

        public WMObjects GetWMObjectTypes(WMEntity entity)
        {
            if (entity != WMEntity.WMEntityDocument)
                throw new COMException($"Objekttypen für {entity} werden nicht unterstützt.");
            return new WMObjects(Store.ObjectTypes.Select(t => WMObject.ObjectType(this, t)));
        }
    }
}
