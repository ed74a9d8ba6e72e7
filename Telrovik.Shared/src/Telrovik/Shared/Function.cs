/*
 * Encodes a hierarchical function identifier in one uint with one byte per level. A child's value
 * is its parent's value shifted left by 8 bits with the child ID in the low byte, and Parent
 * shifts it back. IsA, Includes and SatisfiedBy compare identifiers by walking up this chain of
 * parents. GetFunction resolves a dotted name against static fields of a catalog type by
 * reflection. It caches each result per type and name in a shared concurrent dictionary.
 */
namespace Telrovik.Shared
{
    using System;
    using System.Collections.Concurrent;

    public struct Function
    {
        /// <summary>
        /// The outer key is the catalog type and the inner key the dotted function name; both
        /// levels are concurrent, so lookups from several threads can add entries.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, ConcurrentDictionary<string, Function>> typeFunctionCache =
            new ConcurrentDictionary<Type, ConcurrentDictionary<string, Function>>();

        public Function(uint integerValue)
        {
            this.Value = integerValue;
        }

        public uint Value { get; }

        /// <summary>
        /// childID should lie in 0..255 to stay in the low byte: function 2 with child 3 gives
        /// 0x203 = 515. A 32-bit value holds four levels before the top byte is shifted out.
        /// </summary>
        public Function this[int childID] => new Function((this.Value << 8) | (uint)childID);

        public Function Parent => new Function(this.Value >> 8);

        /// <summary>
        /// Walks up the parents until reaching 0: 0x20201 IsA 2 because its parent 0x202 is not 2
        /// but that parent's parent is. Every chain ends at 0, so any non-zero value IsA
        /// default(Function).
        /// </summary>
        public bool IsA(Function super)
        {
            if (this != default(Function))
            {
                return this.Parent == super || this.Parent.IsA(super);
            }

            return false;
        }

        public bool Includes(Function function)
        {
            return function.IsA(this);
        }

        /// <summary>
        /// True for this same function or any descendant of it.
        /// </summary>
        public bool SatisfiedBy(Function function)
        {
            return this == function || this.Includes(function);
        }

        public static implicit operator Function(int value)
        {
            // Negative values map to uint.MaxValue here, and 0 does too through the uint
            // conversion, so neither becomes default(Function).
            if (value < 0)
            {
                return new Function(uint.MaxValue);
            }

            return (uint)value;
        }

        public static implicit operator Function(uint value)
        {
            if (value == 0)
            {
                return new Function(uint.MaxValue);
            }

            return new Function(value);
        }

        public static bool operator ==(Function a, Function b)
        {
            return a.Value == b.Value;
        }

        public static bool operator !=(Function a, Function b)
        {
            return !(a.Value == b.Value);
        }

        public override bool Equals(object obj)
        {
            return obj is Function other && other.Value == this.Value;
        }

        /// <summary>
        /// Equal values give equal hashes, consistent with == and Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)this.Value;
        }

        internal static Function GetFunction(Type functionType, string functionName)
        {
            // Each catalog type gets its own name cache on first use.
            var functions = typeFunctionCache.GetOrAdd(functionType, t => new ConcurrentDictionary<string, Function>());
            if (!functions.TryGetValue(functionName, out var function))
            {
                // The dotted name is a path of nested type names ending in a field name, relative
                // to functionType: ControllingFunctions.Kapazitäten reads the Kapazitäten field of
                // the nested ControllingFunctions type.
                var parts = functionName.Split('.');
                var index = 0;
                var type = functionType;
                var found = false;
                foreach (var part in parts)
                {
                    if (++index == parts.Length)
                    {
                        // GetField(string) finds public fields only, and GetValue(null) reads them
                        // as static fields.
                        var field = type.GetField(part);
                        if (field != null)
                        {
                            function = (Function)field.GetValue(null);
                            // If another thread stored the name first, the update delegate keeps
                            // that stored value.
                            functions.AddOrUpdate(functionName, function, (k, v) => v);
                            found = true;
                        }
                    }
                    else
                    {
                        type = type.GetNestedType(part);
                        if (type == null)
                        {
                            break;
                        }
                    }
                }

                // Reached when a nested type is missing or the last part is not a public field.
                // Failures are not cached, so the same unknown name repeats the reflection on each
                // call.
                if (!found)
                {
                    throw new ArgumentException(
                        "Die erforderliche Funktion " + functionName + " konnte nicht in der Funktionsklasse '" + functionType.FullName + "' gefunden werden.",
                        nameof(functionName));
                }
            }

            return function;
        }
    }
}
