using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telrovik.DataModels.Base
{
    /// <summary>
    /// Base of every stored object. Also the MEF contract under which entity types without
    /// <see cref="EntityBase"/> are exported to the context.
    /// </summary>
    [Serializable]
    public abstract class Minimal
    {
        [Key, Column(Order = 1), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
    }
}
