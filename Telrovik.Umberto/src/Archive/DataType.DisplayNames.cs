/*
 * Defines two value kinds, each with a Display name for the UI.
 */
using System.ComponentModel.DataAnnotations;

namespace Telrovik.Umberto.Archive
{
    enum DataType
    {
        [Display(Name = "Text")]
        String,
        [Display(Name = "Zahl")]
        Integer
    }
}
