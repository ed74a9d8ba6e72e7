/*
 * Lists the three value types a fixed-value filter can hold; WindreamDocTypeFilter picks one from
 * the runtime type of a value.
 */
using System.ComponentModel.DataAnnotations;

namespace Telrovik.Umberto.Archive
{
    enum WindreamDataType
    {
        [Display(Name = "Text")]
        String,
        [Display(Name = "Zahl")]
        Integer,
        [Display(Name = "Bool")]
        Bool
    }
}
