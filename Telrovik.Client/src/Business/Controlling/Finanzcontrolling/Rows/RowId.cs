/*
 * A value key for a row, built either from a type, an id and an optional parent id or from a type
 * and a name. It compares all four properties, so rows of rebuilt trees can be matched again.
 */
using System;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows
{
    /// <summary>
    /// Identifies a row across rebuilt trees, so it can be kept in the view settings.
    /// </summary>
    public class RowId : IEquatable<RowId>
    {
        public RowId()
        {
        }

        public RowId(RowType type, int id, int? parentId)
        {
            Type = type;
            Id = id;
            ParentId = parentId;
        }

        public RowId(RowType type, string name)
        {
            Type = type;
            Name = name;
        }

        public RowType Type { get; set; }
        public int Id { get; set; }
        public int? ParentId { get; set; }
        public string Name { get; set; }

        public bool Equals(RowId other)
        {
            // Name is compared with string equality, which is ordinal and case-sensitive. An id
            // built from a name has Id 0 and ParentId null.
            return other != null && Type == other.Type && Id == other.Id && ParentId == other.ParentId && Name == other.Name;
        }

        public override bool Equals(object obj) => Equals(obj as RowId);

        public override int GetHashCode()
        {
            // Combines the same four properties that Equals compares, so equal RowIds get equal
            // hash codes and work as dictionary or set keys.
            var hashCode = -1979447941;
            hashCode = hashCode * -1521134295 + Type.GetHashCode();
            hashCode = hashCode * -1521134295 + Id.GetHashCode();
            hashCode = hashCode * -1521134295 + ParentId.GetHashCode();
            hashCode = hashCode * -1521134295 + (Name?.GetHashCode() ?? 0);
            return hashCode;
        }
    }
}
