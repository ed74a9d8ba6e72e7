/*
 * Class attribute that declares the functions needed for Read or Write access. AllowMultiple lets
 * one type carry separate Read and Write requirements, and Inherited passes them on to subclasses.
 */
using System;
using System.Linq;
using Telrovik.DataModels.Staff;
using Telrovik.Shared;

namespace Telrovik.DataModels.Permission
{
    /// <summary>
    /// Functions a person needs to read or to write entities of the type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequiredFunctionAttribute : Attribute
    {
        public enum AccessType
        {
            Read,
            Write
        }

        public RequiredFunctionAttribute(AccessType access, params uint[] functions)
        {
            Access = access;
            // The raw uint codes are wrapped in Function once, at construction.
            Functions = functions.Select(f => new Function(f)).ToArray();
        }

        public AccessType Access { get; }

        public Function[] Functions { get; }

        public bool SatisfiedBy(Person person)
        {
            // True only if every function is satisfied, so an attribute with no functions is
            // satisfied by anyone.
            return Functions.All(person.SatisfiesFunction);
        }
    }
}
