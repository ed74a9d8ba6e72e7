using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Telrovik.DataModels.Base;

namespace Telrovik.DataModels.Business
{
    /// <summary>
    /// Where a tag may be used.
    /// </summary>
    [Flags]
    public enum TagScope
    {
        None = 0,
        Rechnung = 1,
        Aufteilung = 2,
        Buchung = 4
    }

    public class Tag : Minimal
    {
        [Required]
        public string Name { get; set; }

        public TagScope Scope { get; set; }

        public bool IsDeleted { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Entity that can carry tags.
    /// </summary>
    public interface IHasTags
    {
        HashSet<Tag> Tags { get; set; }
    }
}
