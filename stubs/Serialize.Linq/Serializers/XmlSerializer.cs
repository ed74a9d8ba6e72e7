// Stand-in for Serialize.Linq's XmlSerializer: writes and reads node trees as data-contract XML.
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using Serialize.Linq.Nodes;

namespace Serialize.Linq.Serializers
{
    public class XmlSerializer
    {
        public string Serialize<T>(T obj)
        {
            var writer = new StringWriter();
            using (var xmlWriter = XmlWriter.Create(writer))
            {
                CreateSerializer<T>().WriteObject(xmlWriter, obj);
            }
            return writer.ToString();
        }

        public T Deserialize<T>(string text)
        {
            using (var xmlReader = XmlReader.Create(new StringReader(text)))
            {
                return (T)CreateSerializer<T>().ReadObject(xmlReader);
            }
        }

        private static DataContractSerializer CreateSerializer<T>() =>
            new DataContractSerializer(typeof(T), typeof(ExpressionNode).GetCustomAttributes(typeof(KnownTypeAttribute), false)
                .Cast<KnownTypeAttribute>().Select(a => a.Type));
    }
}
