// Stand-in for Serialize.Linq's member nodes: a property, field, method or constructor by its
// declaring type, name, generic arguments and parameter types.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Serialize.Linq.Nodes
{
    [DataContract]
    public class MemberInfoNode
    {
        private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public MemberInfoNode()
        {
        }

        public MemberInfoNode(MemberInfo member)
        {
            DeclaringType = new TypeNode(member.DeclaringType);
            Name = member.Name;
            if (member is MethodBase method)
            {
                Parameters = method.GetParameters().Select(p => new TypeNode(p.ParameterType)).ToArray();
                GenericArguments = method.IsGenericMethod ? method.GetGenericArguments().Select(t => new TypeNode(t)).ToArray() : new TypeNode[0];
            }
        }

        [DataMember]
        public TypeNode DeclaringType { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public TypeNode[] Parameters { get; set; }

        [DataMember]
        public TypeNode[] GenericArguments { get; set; }

        public MemberInfo ToMemberInfo()
        {
            var type = DeclaringType.ToType();
            return (MemberInfo)type.GetProperty(Name, All) ?? type.GetField(Name, All)
                ?? throw new MissingMemberException(type.FullName, Name);
        }

        public MethodInfo ToMethodInfo()
        {
            var type = DeclaringType.ToType();
            var genericArguments = GenericArguments.Select(t => t.ToType()).ToArray();
            var parameters = Parameters.Select(t => t.ToType()).ToArray();
            return type.GetMethods(All)
                .Where(m => m.Name == Name && m.GetGenericArguments().Length == genericArguments.Length && m.GetParameters().Length == parameters.Length)
                .Select(m => genericArguments.Length > 0 ? m.MakeGenericMethod(genericArguments) : m)
                .FirstOrDefault(m => m.GetParameters().Select(p => p.ParameterType).SequenceEqual(parameters))
                ?? throw new MissingMethodException(type.FullName, Name);
        }

        public ConstructorInfo ToConstructorInfo()
        {
            var type = DeclaringType.ToType();
            return type.GetConstructor(All, null, Parameters.Select(t => t.ToType()).ToArray(), null)
                ?? throw new MissingMethodException(type.FullName, ".ctor");
        }
    }
}
