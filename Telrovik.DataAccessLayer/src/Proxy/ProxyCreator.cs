/*
 * Builds, at runtime, one subclass per record type whose entity-typed navigation getters load the
 * referenced entity on first read. GetProxy asks GetType for the cached subclass, creating it with
 * CreateType on first use, and then instantiates it with a DbContext. Each generated constructor
 * stores that context and a new per-instance dictionary. Each overridden getter passes the
 * instance, context, dictionary and property name to ReferenceResolver.ResolveReference. That
 * method finds the entity by the value of the matching "<Name>Id" property and keeps the result in
 * the dictionary, so later reads return it without another lookup.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Reflection;
using System.Reflection.Emit;
using System.Linq;
using Telrovik.Utils;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Attributes;
using Telrovik.DataModels;

namespace Telrovik.DataAccessLayer.Proxy
{
    /// <summary>
    /// Creates proxies.
    /// </summary>
    public static class ProxyCreator
    {
        private const string contextFieldName = "__context";
        private const string cacheFieldName = "__objectCache";

        /// <summary>
        /// Holds one generated subtype per record type. Access is locked on the dictionary, so
        /// concurrent first use of a type creates it once.
        /// </summary>
        private static readonly IDictionary<Type, Type> typeCache = new Dictionary<Type, Type>();
        /// <summary>
        /// All generated types live in this single run-only dynamic module for the life of the app
        /// domain.
        /// </summary>
        private static readonly ModuleBuilder moduleBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("Telrovik.Repository.DynamicAssemblies"), AssemblyBuilderAccess.Run).DefineDynamicModule("MainModule");
        /// <summary>
        /// It is only reached from CreateType, which runs inside the typeCache lock, so calls to it
        /// are not concurrent.
        /// </summary>
        private static readonly Random random = new Random();

        /// <summary>
        /// Gets the original type for the given (proxy) type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static Type GetOriginalType(Type type)
        {
            // Types not built here lack the attribute and yield null.
            return type.GetCustomAttribute<ProxyOriginalTypeAttribute>()?.OriginalType;
        }

        /// <summary>
        /// Creates and returns a proxy.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public static object GetProxy(Type type, DbContext context)
        {
            // This matches the generated one-argument constructor, and each instance starts with
            // its own empty reference cache.
            return Activator.CreateInstance(ProxyCreator.GetType(type), context);
        }

        private static Type GetType(Type type)
        {
            lock (typeCache)
            {
                if (!typeCache.ContainsKey(type))
                {
                    typeCache.Add(type, ProxyCreator.CreateType(type));
                }
                return typeCache[type];
            }
        }

        private static Type CreateType(Type type)
        {
            // The name is "Dynamic.", the full type name, "_" and 10 random hex digits. The record
            // type is the base, so a proxy can be used wherever the record type is expected.
            TypeBuilder typeBuilder = ProxyCreator.moduleBuilder.DefineType("Dynamic." + type.FullName + "_" + GetRandomHexNumber(10), TypeAttributes.Public | TypeAttributes.AutoClass | TypeAttributes.BeforeFieldInit, type);
            FieldBuilder contextField = typeBuilder.DefineField(ProxyCreator.contextFieldName, typeof(DbContext), FieldAttributes.Private);
            FieldBuilder cacheField = typeBuilder.DefineField(ProxyCreator.cacheFieldName, typeof(IDictionary<string, object>), FieldAttributes.Private);

            // The attribute stores the record type, which lets GetOriginalType map a proxy back to
            // it.
            ConstructorInfo constructor = typeof(ProxyOriginalTypeAttribute).GetConstructor(new Type[] { typeof(Type) });
            CustomAttributeBuilder customAttributeBuilder = new CustomAttributeBuilder(constructor, new object[] { type });
            typeBuilder.SetCustomAttribute(customAttributeBuilder);

            CreateConstructor(typeBuilder, contextField, cacheField);

            PropertyInfo[] allProperties = type.GetProperties();
            // A property is overridden only if its getter can be overridden, it returns an
            // EntityBase type, it has a setter and a sibling property named with an "Id" suffix
            // exists; for example, Customer with CustomerId.
            foreach (PropertyInfo property in allProperties.Where(p =>
                        p.GetMethod != null && p.GetMethod.IsVirtual && !p.GetMethod.IsFinal &&
                        p.GetMethod.ReturnType.Implements(typeof(EntityBase)) &&
                        p.SetMethod != null &&
                        allProperties.Any(q => q.Name == p.Name + "Id")))
            {
                OverrideProperty(typeBuilder, property, contextField, cacheField);
            }

            return typeBuilder.CreateType();
        }

        private static void CreateConstructor(this TypeBuilder typeBuilder, FieldInfo contextField, FieldInfo cacheField)
        {
            // The FamANDAssem (0x2) and Family (0x4) flags combine to 0x6, which is the Public
            // access value.
            ConstructorBuilder constructorBuilder = typeBuilder.DefineConstructor(MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.SpecialName | MethodAttributes.RTSpecialName, CallingConventions.Standard, new Type[] { typeof(DbContext) });
            ILGenerator constructorGenerator = constructorBuilder.GetILGenerator();
            constructorGenerator.Emit(OpCodes.Ldarg_0);
            // This requires a public parameterless constructor on the record type.
            constructorGenerator.Emit(OpCodes.Call, typeBuilder.BaseType.GetConstructor(Type.EmptyTypes));
            constructorGenerator.Emit(OpCodes.Nop);
            constructorGenerator.Emit(OpCodes.Nop);
            constructorGenerator.Emit(OpCodes.Ldarg_0);
            constructorGenerator.Emit(OpCodes.Ldarg_1);
            constructorGenerator.Emit(OpCodes.Stfld, contextField);
            constructorGenerator.Emit(OpCodes.Ldarg_0);
            constructorGenerator.Emit(OpCodes.Newobj, typeof(Dictionary<string, object>).GetConstructor(Type.EmptyTypes));
            constructorGenerator.Emit(OpCodes.Stfld, cacheField);
            constructorGenerator.Emit(OpCodes.Ret);
        }

        private static void OverrideProperty(this TypeBuilder typeBuilder, PropertyInfo property, FieldInfo contextField, FieldInfo cacheField)
        {
            // It reuses the base getter's name, attributes and return type, so the builder can
            // pair it with the virtual base getter as its override.
            MethodBuilder getterBuilder = typeBuilder.DefineMethod(property.GetMethod.Name, property.GetMethod.Attributes, property.GetMethod.ReturnType, Type.EmptyTypes);
            ILGenerator g = getterBuilder.GetILGenerator();
            MethodInfo resolveMethod = typeof(ReferenceResolver).GetMethod(nameof(ReferenceResolver.ResolveReference));
            // These instructions push this, this.__context, this.__objectCache and the property
            // name, matching the parameter order of ResolveReference.
            g.Emit(OpCodes.Ldarg_0);
            g.Emit(OpCodes.Ldarg_0);
            g.Emit(OpCodes.Ldfld, contextField);
            g.Emit(OpCodes.Ldarg_0);
            g.Emit(OpCodes.Ldfld, cacheField);
            g.Emit(OpCodes.Ldstr, property.Name);
            g.Emit(OpCodes.Call, resolveMethod);
            // The cast is needed because ResolveReference returns object.
            g.Emit(OpCodes.Castclass, property.GetMethod.ReturnType);
            g.Emit(OpCodes.Ret);

            typeBuilder.DefineMethodOverride(getterBuilder, property.GetMethod);
        }

        private static string GetRandomHexNumber(int digits)
        {
            // The buffer holds digits / 2 bytes, each written as two hex chars. For 10 that is 5
            // bytes giving 10 chars, while 7 gives 3 bytes (6 chars) plus one extra digit.
            var buffer = new byte[digits / 2];
            random.NextBytes(buffer);
            string result = string.Concat(buffer.Select(x => x.ToString("X2")).ToArray());
            if (digits % 2 == 0)
                return result;
            return result + random.Next(16).ToString("X");
        }
    }
}
