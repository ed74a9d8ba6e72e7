// Stand-in for the windream server behind the WINDREAMLib COM objects: a folder of this machine.
//   <root>/.schema.xml   attribute and object type definitions, e.g.
//       <Windream>
//         <Attribute Name="szBelegnummer" Type="String" Length="20" />   (Type: a WMObjectVariableValueType without its prefix)
//         <ObjectType Id="7" Name="Eingangsrechnung"><Attribute Name="szBelegnummer" /></ObjectType>
//       </Windream>
//   <root>/<folders>/<file>      the documents
//   <root>/<folders>/<file>.wm   their attributes: <Object Type="Eingangsrechnung" Created="2024-01-31T10:00:00" Locked="user">
//                                  <Value Name="szBelegnummer">R-1</Value><Link Path="/Rechnungen/R-1.pdf" /></Object>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace WINDREAMLib
{
    internal class WMStore
    {
        internal const string AttributeFileExtension = ".wm";
        private const string SchemaFileName = ".schema.xml";

        public WMStore(string root)
        {
            if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
                throw new COMException($"Der windream-Server '{root}' ist nicht erreichbar.");
            Root = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar);
        }

        public string Root { get; }

        private XElement schema;

        private XElement Schema
        {
            get
            {
                var path = Path.Combine(Root, SchemaFileName);
                return schema ?? (schema = File.Exists(path) ? XElement.Load(path) : new XElement("Windream"));
            }
        }

        public IEnumerable<XElement> ObjectTypes => Schema.Elements("ObjectType");

        public XElement GetObjectType(string name) =>
            ObjectTypes.FirstOrDefault(t => (string)t.Attribute("Name") == name) ?? throw new COMException($"Der Objekttyp '{name}' existiert nicht.");

        public XElement GetAttribute(string name) =>
            Schema.Elements("Attribute").FirstOrDefault(a => (string)a.Attribute("Name") == name) ?? throw new COMException($"Das Attribut '{name}' existiert nicht.");

        public static WMObjectVariableValueType GetValueType(XElement attribute) =>
            (WMObjectVariableValueType)Enum.Parse(typeof(WMObjectVariableValueType), "WMObjectVariableValueType" + (string)attribute.Attribute("Type"), true);

        /// <summary>
        /// windream paths start at the root with a separator; both \ and / are accepted.
        /// </summary>
        public string ToLocalPath(string windreamPath)
        {
            var relative = windreamPath.Replace('\\', '/').Trim('/').Replace('/', Path.DirectorySeparatorChar);
            return relative.Length == 0 ? Root : Path.Combine(Root, relative);
        }

        public string ToWindreamPath(string localPath) => localPath.Substring(Root.Length);

        public IEnumerable<string> Documents => Directory.EnumerateFiles(Root, "*", SearchOption.AllDirectories)
            .Where(f => !f.EndsWith(AttributeFileExtension) && !ToWindreamPath(f).Split(Path.DirectorySeparatorChar).Any(p => p.StartsWith(".")));

        public static object Parse(string text, WMObjectVariableValueType type)
        {
            if (text == null)
                return null;
            switch (type)
            {
                case WMObjectVariableValueType.WMObjectVariableValueTypeBoolean:
                    return bool.Parse(text);
                case WMObjectVariableValueType.WMObjectVariableValueTypeCurrency:
                case WMObjectVariableValueType.WMObjectVariableValueTypeFixedPoint:
                    return decimal.Parse(text, CultureInfo.InvariantCulture);
                case WMObjectVariableValueType.WMObjectVariableValueTypeFloat:
                    return double.Parse(text, CultureInfo.InvariantCulture);
                case WMObjectVariableValueType.WMObjectVariableValueTypeDate:
                case WMObjectVariableValueType.WMObjectVariableValueTypeTimeStamp:
                case WMObjectVariableValueType.WMObjectVariableValueTypeTime:
                    return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                case WMObjectVariableValueType.WMObjectVariableValueTypeInt64:
                    return long.Parse(text, CultureInfo.InvariantCulture);
                case WMObjectVariableValueType.WMObjectVariableValueTypeInteger:
                    return int.Parse(text, CultureInfo.InvariantCulture);
                default:
                    return text;
            }
        }

        public static string Format(object value) =>
            value is DateTime dateTime ? dateTime.ToString("o", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
