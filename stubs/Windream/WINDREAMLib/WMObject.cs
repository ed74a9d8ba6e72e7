// Stand-in for WINDREAMLib.WMObject: a document or folder of the store folder (WMStore), or an object
// type or attribute of its schema. Document attributes live in the file beside the document.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace WINDREAMLib
{
    public interface IWMObject6
    {
        void AddLink(WMObject target, int flags);

        WMStream OpenStream(string streamName, WMObjectStreamOpenMode mode);
    }

    public class WMPropertyDescription
    {
        internal WMPropertyDescription(XElement attribute)
        {
            aVariableValueType = WMStore.GetValueType(attribute);
            aLength = (int?)attribute.Attribute("Length") ?? 0;
        }

        public WMObjectVariableValueType aVariableValueType { get; }

        public int aLength { get; }
    }

    public class WMObject : IWMObject6
    {
        private enum Kind { Document, Folder, ObjectType, Attribute, TypeAttribute }

        private readonly WMSession session;
        private readonly Kind kind;
        private readonly string localPath;
        private readonly XElement definition;
        private XElement data;

        private WMObject(WMSession session, Kind kind, string localPath, XElement definition)
        {
            this.session = session;
            this.kind = kind;
            this.localPath = localPath;
            this.definition = definition;
        }

        internal static WMObject Document(WMSession session, string localPath) => new WMObject(session, Kind.Document, localPath, null);

        internal static WMObject Folder(WMSession session, string localPath) => new WMObject(session, Kind.Folder, localPath, null);

        internal static WMObject ObjectType(WMSession session, XElement objectType) => new WMObject(session, Kind.ObjectType, null, objectType);

        internal static WMObject Attribute(WMSession session, XElement attribute) => new WMObject(session, Kind.Attribute, null, attribute);

        private WMStore Store => session.Store;

        private string DataPath => localPath + WMStore.AttributeFileExtension;

        /// <summary>
        /// The document's attribute record, read once per object; documents without one have no type yet.
        /// </summary>
        private XElement Data
        {
            get
            {
                if (kind != Kind.Document)
                    throw new COMException("Das Objekt hat keine Indexdaten.");
                if (data == null)
                    data = File.Exists(DataPath) ? XElement.Load(DataPath) : new XElement("Object", new XAttribute("Created", WMStore.Format(File.GetLastWriteTime(localPath))));
                return data;
            }
        }

        public string aName => definition != null ? (string)definition.Attribute("Name") : Path.GetFileName(localPath);

        public string aPath => localPath != null ? Store.ToWindreamPath(localPath) : throw new COMException("Das Objekt hat keinen Pfad.");

        public int aID => (int?)definition?.Attribute("Id") ?? throw new COMException("Das Objekt hat keine Id.");

        public bool aLocked => LockOwner != null;

        private string LockOwner => (string)Data.Attribute("Locked");

        public WMObject aObjectType
        {
            get => Data.Attribute("Type") == null ? null : ObjectType(session, Store.GetObjectType((string)Data.Attribute("Type")));
            set => Data.SetAttributeValue("Type", value.aName);
        }

        public object[] GetValues(object attributeNames) => ((IEnumerable<string>)attributeNames).Select(GetValue).ToArray();

        private object GetValue(string name)
        {
            switch (kind)
            {
                case Kind.Attribute when name == "szAttrName":
                    return aName;
                case Kind.Attribute when name == "szColumnName":
                    return (string)definition.Attribute("Column") ?? aName;
                case Kind.Attribute when name == "dwAttrType":
                    return (int)WMStore.GetValueType(definition);
                case Kind.Document when name == "dwObjectTypeID":
                    return aObjectType?.aID;
                case Kind.Document when name == "decCreationTime":
                    return WMStore.Parse((string)Data.Attribute("Created"), WMObjectVariableValueType.WMObjectVariableValueTypeTimeStamp);
                case Kind.Document:
                    var type = WMStore.GetValueType(Store.GetAttribute(name));
                    var value = Data.Elements("Value").FirstOrDefault(v => (string)v.Attribute("Name") == name);
                    return value == null ? null : WMStore.Parse(value.Value, type);
                default:
                    throw new COMException($"Das Attribut '{name}' ist für das Objekt nicht verfügbar.");
            }
        }

        public void SetValues(object attributeNames, object values)
        {
            var names = ((IEnumerable<string>)attributeNames).ToArray();
            var valueArray = ((IEnumerable<object>)values).ToArray();
            for (int i = 0; i < names.Length; i++)
            {
                var type = WMStore.GetValueType(Store.GetAttribute(names[i]));
                var text = valueArray[i] == null ? null : WMStore.Format(valueArray[i]);
                try
                {
                    WMStore.Parse(text, type);
                }
                catch (FormatException e)
                {
                    throw new COMException($"Der Wert '{text}' passt nicht zum Attribut '{names[i]}'.", e);
                }
                Data.Elements("Value").Where(v => (string)v.Attribute("Name") == names[i]).Remove();
                if (text != null)
                    Data.Add(new XElement("Value", new XAttribute("Name", names[i]), text));
            }
        }

        public void Save() => Data.Save(DataPath);

        public WMPropertyDescription GetPropertyDescription(string attributeName) => new WMPropertyDescription(Store.GetAttribute(attributeName));

        /// <summary>
        /// "TypeAttributes" of an object type lists its attribute assignments; "Attribute" of an
        /// assignment is the attribute itself.
        /// </summary>
        public WMObjects GetWMObjectRelationByName(string relationName)
        {
            if (kind == Kind.ObjectType && relationName == "TypeAttributes")
                return new WMObjects(definition.Elements("Attribute").Select(a => new WMObject(session, Kind.TypeAttribute, null, a)));
            if (kind == Kind.TypeAttribute && relationName == "Attribute")
                return new WMObjects(new[] { Attribute(session, Store.GetAttribute(aName)) });
            throw new COMException($"Die Relation '{relationName}' existiert nicht.");
        }

        public bool IsEditableFor(int flags) => LockOwner == null || LockOwner == session.UserName;

        public bool LockFor(int flags)
        {
            if (!IsEditableFor(flags))
                return false;
            @lock();
            return true;
        }

        /// <summary>
        /// Locks are kept in the attribute file at once, like the server holds them for every session.
        /// </summary>
        public void @lock()
        {
            if (!IsEditableFor(0))
                throw new COMException($"Das Dokument ist von {LockOwner} gesperrt.");
            SetLock(session.UserName);
        }

        public void unlock() => SetLock(null);

        private void SetLock(string owner)
        {
            Data.SetAttributeValue("Locked", owner);
            var stored = File.Exists(DataPath) ? XElement.Load(DataPath) : new XElement(Data);
            stored.SetAttributeValue("Locked", owner);
            stored.Save(DataPath);
        }

        public void AddLink(WMObject target, int flags) => Data.Add(new XElement("Link", new XAttribute("Path", target.aPath)));

        public WMStream OpenStream(string streamName, WMObjectStreamOpenMode mode)
        {
            if (kind != Kind.Document || streamName != "BinaryObject")
                throw new COMException($"Der Stream '{streamName}' existiert nicht.");
            return new WMStream(localPath, mode == WMObjectStreamOpenMode.WMObjectStreamOpenModeReadWrite);
        }
    }
}
