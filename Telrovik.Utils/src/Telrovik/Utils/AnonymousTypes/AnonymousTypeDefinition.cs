using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace Telrovik.Utils.AnonymousTypes
{
    /// <summary>
    /// Describes a type built at run time from property definitions: its base type, whether its
    /// properties can be set, attributes copied onto the type and its properties, interfaces it
    /// implements with its properties, and which properties (and whether the base type's equality)
    /// decide equality. The type gets one constructor taking the property values in order.
    /// </summary>
    public class AnonymousTypeDefinition
    {
        private static readonly ModuleBuilder moduleBuilder = AppDomain.CurrentDomain
            .DefineDynamicAssembly(new AssemblyName("TelrovikUtilsAnonymousTypeDefinitions"), AssemblyBuilderAccess.Run)
            .DefineDynamicModule("AnonymousTypeDefinitions");

        private static int typeCount;

        private readonly PropertyDefinition[] properties;
        private bool isMutable;
        private bool includeBaseEquality;
        private string[] equalityProperties;
        private CustomAttributeData[] attributes = new CustomAttributeData[0];
        private Type[] interfaces = Type.EmptyTypes;

        public AnonymousTypeDefinition(IEnumerable<PropertyDefinition> properties)
        {
            this.properties = properties.ToArray();
        }

        public Type BaseType { get; set; } = typeof(object);

        public AnonymousTypeDefinition AsMutable()
        {
            isMutable = true;
            return this;
        }

        public AnonymousTypeDefinition WithAttributes(params CustomAttributeData[] customAttributes)
        {
            attributes = customAttributes.Where(a => a != null).ToArray();
            return this;
        }

        public AnonymousTypeDefinition IncludingBaseEquality()
        {
            includeBaseEquality = true;
            return this;
        }

        /// <summary>
        /// Only these properties decide equality; without this call all of them do.
        /// </summary>
        public AnonymousTypeDefinition WithEqualityProperties(params string[] propertyNames)
        {
            equalityProperties = propertyNames;
            return this;
        }

        public AnonymousTypeDefinition WithInterfaces(params Type[] interfaceTypes)
        {
            interfaces = interfaceTypes;
            return this;
        }

        public Type CreateType()
        {
            lock (moduleBuilder)
            {
                var baseProperties = new HashSet<string>(BaseType.GetProperties().Select(p => p.Name));
                var definitions = properties.Where(p => !baseProperties.Contains(p.Name)).GroupBy(p => p.Name).Select(g => g.First()).ToArray();
                var implemented = interfaces.Where(i => i.GetProperties().All(p => definitions.Any(d => d.Name == p.Name && d.Type == p.PropertyType))
                    && !i.GetEvents().Any()).ToArray();

                TypeBuilder typeBuilder = moduleBuilder.DefineType("ItemType" + (++typeCount) + "_" + Guid.NewGuid().ToString("N"),
                    TypeAttributes.Public | TypeAttributes.Class | TypeAttributes.Sealed | TypeAttributes.BeforeFieldInit, BaseType, implemented);
                foreach (CustomAttributeData attribute in attributes)
                    typeBuilder.SetCustomAttribute(ToBuilder(attribute));

                var fields = definitions.Select(d => DefineProperty(typeBuilder, d)).ToArray();

                ConstructorBuilder constructor = typeBuilder.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, definitions.Select(d => d.Type).ToArray());
                for (int i = 0; i < definitions.Length; i++)
                    constructor.DefineParameter(i + 1, ParameterAttributes.None, definitions[i].Name);
                ILGenerator il = constructor.GetILGenerator();
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Call, BaseType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null));
                for (int i = 0; i < fields.Length; i++)
                {
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldarg, i + 1);
                    il.Emit(OpCodes.Stfld, fields[i]);
                }
                il.Emit(OpCodes.Ret);

                var equalityFields = fields.Where((f, i) => equalityProperties == null || equalityProperties.Contains(definitions[i].Name)).ToArray();
                AnonymousTypeUtils.DefineEquality(typeBuilder, equalityFields, includeBaseEquality ? BaseType.GetMethod(nameof(Equals), new[] { typeof(object) }) : null);
                return typeBuilder.CreateType();
            }
        }

        private FieldBuilder DefineProperty(TypeBuilder typeBuilder, PropertyDefinition definition)
        {
            FieldBuilder field = typeBuilder.DefineField("_" + definition.Name, definition.Type, FieldAttributes.Private);
            PropertyBuilder property = typeBuilder.DefineProperty(definition.Name, PropertyAttributes.None, definition.Type, null);
            foreach (CustomAttributeData attribute in definition.CustomAttributes)
                property.SetCustomAttribute(ToBuilder(attribute));
            const MethodAttributes accessorAttributes = MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig
                | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.NewSlot;

            MethodBuilder getter = typeBuilder.DefineMethod("get_" + definition.Name, accessorAttributes, definition.Type, Type.EmptyTypes);
            ILGenerator il = getter.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldfld, field);
            il.Emit(OpCodes.Ret);
            property.SetGetMethod(getter);

            MethodBuilder setter = typeBuilder.DefineMethod("set_" + definition.Name, isMutable ? accessorAttributes : accessorAttributes & ~MethodAttributes.Public | MethodAttributes.Private, null, new[] { definition.Type });
            il = setter.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Stfld, field);
            il.Emit(OpCodes.Ret);
            property.SetSetMethod(setter);
            return field;
        }

        private static CustomAttributeBuilder ToBuilder(CustomAttributeData data)
        {
            object Value(CustomAttributeTypedArgument argument) =>
                argument.Value is IReadOnlyCollection<CustomAttributeTypedArgument> items
                    ? ToArray(argument.ArgumentType.GetElementType(), items.Select(Value).ToArray())
                    : argument.Value;

            var namedProperties = data.NamedArguments.Where(a => !a.IsField).ToArray();
            var namedFields = data.NamedArguments.Where(a => a.IsField).ToArray();
            return new CustomAttributeBuilder(
                data.Constructor,
                data.ConstructorArguments.Select(Value).ToArray(),
                namedProperties.Select(a => (PropertyInfo)a.MemberInfo).ToArray(),
                namedProperties.Select(a => Value(a.TypedValue)).ToArray(),
                namedFields.Select(a => (FieldInfo)a.MemberInfo).ToArray(),
                namedFields.Select(a => Value(a.TypedValue)).ToArray());
        }

        private static Array ToArray(Type elementType, object[] values)
        {
            Array array = Array.CreateInstance(elementType, values.Length);
            for (int i = 0; i < values.Length; i++)
                array.SetValue(values[i], i);
            return array;
        }
    }
}
