using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Historization;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Business
{
    /// <summary>
    /// Base object of controlling (Kostenart, Kostenstelle, Kostenträger, Projekt and their groups).
    /// </summary>
    public abstract class BusinessBaseObject : EntityBase, INotDeletable, IKeepsHistory
    {
        [Required, MaxLength(50)]
        public string Nummer { get; set; }

        [Required]
        public string Name { get; set; }

        public string Kurzbezeichnung { get; set; }

        public string Beschreibung { get; set; }

        public DateTime? DeletedAt { get; set; }

        public int? DeletedById { get; set; }

        public virtual Person DeletedBy { get; set; }

        public int? EntityHistoryId { get; set; }

        public virtual EntityHistory EntityHistory { get; set; }

        public override string ToString()
        {
            return Nummer + " " + Name;
        }
    }

    /// <summary>
    /// Base object in a hierarchy of sums (<typeparamref name="TSum"/>) over bookable objects.
    /// AllParents and AllChildren hold the transitive closure of the hierarchy.
    /// </summary>
    public abstract class BusinessBaseObject<TBase, TSum> : BusinessBaseObject, IParent<TSum>, IReadOnlyHierarchical<TBase>
        where TBase : BusinessBaseObject
        where TSum : TBase
    {
        public int? ParentId { get; set; }

        public virtual TSum Parent { get; set; }

        public virtual ICollection<TBase> AllParents { get; set; }

        public virtual ICollection<TBase> AllChildren { get; set; }

        IEnumerable<TBase> IReadOnlyHierarchical<TBase>.AllParents => AllParents;

        /// <summary>
        /// Depth in the hierarchy, 0 for an object without parent.
        /// </summary>
        public int Ebene { get; set; }
    }

    /// <summary>
    /// Object of a hierarchy that exposes all its ancestors for reading.
    /// </summary>
    public interface IReadOnlyHierarchical<out T>
    {
        IEnumerable<T> AllParents { get; }
    }

    /// <summary>
    /// A sum (group) of base objects.
    /// </summary>
    public interface IBusinessBaseSumme
    {
        IEnumerable<BusinessBaseObject> Children { get; }
    }

    /// <summary>
    /// A base object that bookings can refer to.
    /// </summary>
    public interface IBusinessBaseBebuchbar
    {
    }

    /// <summary>
    /// A base object that can be locked for bookings (actual figures) and for planning.
    /// </summary>
    public interface IHasSperre
    {
        bool Buchungssperre { get; }

        bool Planungssperre { get; }
    }
}
