// Stand-in for Fasterflect's Flags: binding flags that combine with |.
using System.Reflection;

namespace Fasterflect
{
    public struct Flags
    {
        /// <summary>
        /// Holds only BindingFlags; Fasterflect's Flags also carries options of its own.
        /// </summary>
        private readonly BindingFlags flags;

        private Flags(BindingFlags flags)
        {
            this.flags = flags;
        }

        public static readonly Flags None = new Flags(BindingFlags.Default);
        public static readonly Flags Instance = new Flags(BindingFlags.Instance);
        public static readonly Flags Static = new Flags(BindingFlags.Static);
        public static readonly Flags Public = new Flags(BindingFlags.Public);
        public static readonly Flags NonPublic = new Flags(BindingFlags.NonPublic);

        public static Flags operator |(Flags a, Flags b) => new Flags(a.flags | b.flags);

        public static implicit operator BindingFlags(Flags flags) => flags.flags;
    }
}
