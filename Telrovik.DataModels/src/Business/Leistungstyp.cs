/*
 * Lookup entity with a required Name, an integer Order for sorting and the IsSteuerbar flag.
 * Deletion is recorded in DeletedAt, DeletedById and DeletedBy instead of removing the row, and
 * ToString returns Name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Business
{
    /// <summary>
    /// Type of service of a Kostenträger; decides whether it is taxable.
    /// </summary>
    public class Leistungstyp : EntityBase, INotDeletable
    {
        [Required]
        public string Name { get; set; }

        public int Order { get; set; }

        public bool IsSteuerbar { get; set; }

        public DateTime? DeletedAt { get; set; }

        public int? DeletedById { get; set; }

        public virtual Person DeletedBy { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
