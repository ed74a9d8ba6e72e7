// ReSharper disable once CheckNamespace
namespace Telrovik.BusinessObjects.Business.Projekt {
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using Attributes;
    using Extensions;
    using JetBrains.Annotations;

    /// <summary>
    /// Abstract base for project list entries that also provides three shared filter sentinels:
    /// Any, NonEmpty and Empty. Each sentinel is a sealed nested subtype with an empty Nummer, and
    /// its Name is set to its ToString label, built from the EntityDisplay names. Equality keeps
    /// the sentinels apart from real entries and from each other, while each sentinel equals every
    /// instance of its own type. The KnownType entries let the sentinels and the concrete list
    /// types pass DataContract serialization where this base type is declared.
    /// </summary>
    [PublicAPI]
    [Serializable]
    [DataContract]
    [BaseType(typeof(ProjektDto))]
    [EntityDisplay("Projekt", "Projekte", Gender.Neuter, IconColorHex = "#042c77")]
    [KnownType(typeof(AnyProjektListBaseDto))]
    [KnownType(typeof(NonEmptyProjektListBaseDto))]
    [KnownType(typeof(EmptyProjektListBaseDto))]
    [KnownType(typeof(ClusterListDto))]
    [KnownType(typeof(ProjektListDto))]
    [KnownType(typeof(ProjektPreviewBaseDto))]
    public abstract class ProjektListBaseDto : BusinessBaseObjectListDto {
        /// <summary>
        /// Read once for the type and used in the filter labels, so renaming the EntityDisplay
        /// attribute changes the text shown for them. Set before the three filter entries, whose
        /// construction reads it.
        /// </summary>
        private static readonly EntityDisplayAttribute displayAttribute = typeof(ProjektListBaseDto).GetAttribute<EntityDisplayAttribute>();

        /// <summary>
        /// A single shared instance. Because sentinel Equals is type-based, a deserialized copy
        /// still equals it.
        /// </summary>
        public static ProjektListBaseDto Any { get; } = new AnyProjektListBaseDto();

        public static ProjektListBaseDto NonEmpty { get; } = new NonEmptyProjektListBaseDto();

        public static ProjektListBaseDto Empty { get; } = new EmptyProjektListBaseDto();

        /// <summary>
        /// Returns false for any sentinel, so a real entry never equals Any, NonEmpty or Empty.
        /// Null is not a sentinel, so it falls through to base equality, which decides every other
        /// case.
        /// </summary>
        public override bool Equals(object obj) {
            return !(obj is AnyProjektListBaseDto)
                && !(obj is NonEmptyProjektListBaseDto)
                && !(obj is EmptyProjektListBaseDto)
                && base.Equals(obj);
        }

        /// <summary>
        /// Delegates to base so that real entries that are equal under base.Equals also hash alike.
        /// </summary>
        public override int GetHashCode() {
            return base.GetHashCode();
        }

        [Serializable]
        [DataContract]
        [NotMapped]
        public sealed class AnyProjektListBaseDto : ProjektListBaseDto, IAnyObject {
            /// <summary>
            /// Name is given the same label that ToString returns, the plural name from the
            /// attribute inside "(Alle …)". This is done after base construction, and Nummer is
            /// left empty.
            /// </summary>
            public AnyProjektListBaseDto() : base() {
                this.Nummer = string.Empty;
                this.Name = this.ToString();
            }

            public override string ToString() {
                return $"(Alle {displayAttribute.PluralName})";
            }

            /// <summary>
            /// True for any AnyProjektListBaseDto, including another instance of it. False for
            /// null, for the other sentinels and for real entries.
            /// </summary>
            public override bool Equals(object obj) {
                return obj is AnyProjektListBaseDto;
            }

            /// <summary>
            /// All three sentinels return this same constant. That is permitted because unequal
            /// objects may share a hash code, and equal objects, which are always of the same
            /// sentinel type, always match.
            /// </summary>
            public override int GetHashCode() {
                return 168456624;
            }
        }


        [Serializable]
        [DataContract]
        [NotMapped]
        public sealed class NonEmptyProjektListBaseDto : ProjektListBaseDto, INonEmptyObject {
            public NonEmptyProjektListBaseDto() : base() {
                this.Nummer = string.Empty;
                this.Name = this.ToString();
            }

            /// <summary>
            /// Uses the singular name from the attribute inside "(Mit …)".
            /// </summary>
            public override string ToString() {
                return $"(Mit {displayAttribute.Name})";
            }

            public override bool Equals(object obj) {
                return obj is NonEmptyProjektListBaseDto;
            }

            public override int GetHashCode() {
                // The same constant as the other two sentinels.
                return 168456624;
            }
        }


        [Serializable]
        [DataContract]
        [NotMapped]
        public sealed class EmptyProjektListBaseDto : ProjektListBaseDto, IEmptyObject {
            public EmptyProjektListBaseDto() : base() {
                this.Nummer = string.Empty;
                this.Name = this.ToString();
            }

            public override string ToString() {
                // Uses the singular name from the attribute inside "(Ohne …)".
                return $"(Ohne {displayAttribute.Name})";
            }

            public override bool Equals(object obj) {
                return obj is EmptyProjektListBaseDto;
            }

            public override int GetHashCode() {
                return 168456624;
            }
        }
    }
}
