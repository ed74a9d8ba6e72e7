// Stand-in for Serialize.Linq's TypeNode: a type by its full name, generic arguments and array
// element type, found again among the loaded assemblies.
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Serialize.Linq.Nodes
{
    [DataContract]
    public class TypeNode
    {
        public TypeNode()
        {
        }

        public TypeNode(Type type)
        {
            if (type.IsArray)
            {
                ElementType = new TypeNode(type.GetElementType());
                return;
            }
            var definition = type.IsGenericType ? type.GetGenericTypeDefinition() : type;
            Name = definition.FullName;
            GenericArguments = type.IsGenericType ? type.GetGenericArguments().Select(t => new TypeNode(t)).ToArray() : null;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public TypeNode[] GenericArguments { get; set; }

        [DataMember]
        public TypeNode ElementType { get; set; }

        public Type ToType()
        {
            if (ElementType != null)
                return ElementType.ToType().MakeArrayType();
            var type = Type.GetType(Name)
                ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(Name)).FirstOrDefault(t => t != null)
                ?? throw new TypeLoadException($"Type {Name} not found.");
            return GenericArguments == null ? type : type.MakeGenericType(GenericArguments.Select(a => a.ToType()).ToArray());
        }
    }
}
