/*
 * Entity that groups Kostenträger under a required Name. The main group is kept only as the plain
 * string NameHauptgruppe, not as a reference. Deletion is recorded in DeletedAt, DeletedById and
 * DeletedBy, and ToString shows Name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Interfaces;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Business
{
    /// <summary>
    /// Named group of Kostenträger.
    /// </summary>
    public class Leistungsgruppe : EntityBase, INotDeletable
    {
        [Required]
        public string Name { get; set; }

        /// <summary>Name of the main group this group belongs to.</summary>
        public string NameHauptgruppe { get; set; }

        public virtual ICollection<Kostenträger> Kostenträger { get; set; }

        public DateTime? DeletedAt { get; set; }

        public int? DeletedById { get; set; }

        public virtual Person DeletedBy { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
