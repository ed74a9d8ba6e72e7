using System.ComponentModel.Composition;
using System.ComponentModel.DataAnnotations;
using Telrovik.DataModels.Base;

namespace Telrovik.DataModels.Editor
{
    /// <summary>
    /// Action offered in the editor of the entity type named by EntityType (its full type name).
    /// </summary>
    [Export(typeof(Minimal))]
    public class EditorAction : Minimal
    {
        [Required]
        public string EntityType { get; set; }

        [Required]
        public string Name { get; set; }

        /// <summary>What the action opens or runs, e.g. an address with placeholders for the object's properties.</summary>
        public string Action { get; set; }
    }
}
