/*
 * Grid row for one cost type, optionally placed under a parent base object. Equality and hashing
 * include the parent base object id and the ParentId of the parent row's object. This way the same
 * cost type under two different parents gives two distinct rows.
 */
using System;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Business;


namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    internal class KostenartRow : Row, ICannotHaveKapazitäten
    {
        /// <summary>
        /// The cost type must also be a MinimalDto; otherwise the cast throws before the row
        /// exists.
        /// </summary>
        public KostenartRow(ISearchableKostenart kostenart, int? parentBaseObjectId, RowColumnValue[] columnValues, Uri[] columnValueUris) : base((MinimalDto)kostenart, columnValues, columnValueUris)
        {
            Kostenart = kostenart;
            ParentBaseObjectId = parentBaseObjectId;
        }

        public override MinimalDto RowObject => (MinimalDto)Kostenart;
        public ISearchableKostenart Kostenart { get; }
        public int? ParentBaseObjectId { get; }

        /// <summary>
        /// A cost type with Id 42 gives the link "telrovik:Kostenart?id=42".
        /// </summary>
        public override Uri RowObjectUri => new Uri($"telrovik:{nameof(Kostenart)}?id={Kostenart.Id}");

        public override bool HasHyperlink => true;

        /// <summary>
        /// If neither parent row object exposes IHasParentDto, both sides are null and count as
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is KostenartRow row &&
                   ParentBaseObjectId == row.ParentBaseObjectId &&
                   (Parent?.Object as IHasParentDto)?.ParentId == (row.Parent?.Object as IHasParentDto)?.ParentId &&
                   base.Equals(obj);
        }

        public override int GetHashCode()
        {
            var hashCode = 730073022;
            hashCode = hashCode * -1521134295 + base.GetHashCode();
            hashCode = hashCode * -1521134295 + ParentBaseObjectId.GetHashCode();
            // The parent id is mixed in only when it has a value. Rows that Equals treats as equal
            // still hash alike, because their ParentId values match.
            if (Parent?.Object is IHasParentDto parentKostenart && parentKostenart.ParentId.HasValue)
            {
                hashCode = hashCode * -1521134295 + parentKostenart.ParentId.GetHashCode();
            }

            return hashCode;
        }

        /// <summary>
        /// The row id carries the parent base object id so rows of the same cost type stay apart.
        /// </summary>
        public override RowId GetRowId() => new RowId(RowType.KostenartRow, RowObject.Id, ParentBaseObjectId);
    }
}
