/*
 * Common base for the tag and add-tag items; HasErrors is fixed at false.
 */
using System.ComponentModel.DataAnnotations;

namespace Telrovik.Client.Presentation.Controls
{
    internal abstract class TagBaseItemViewModel : ViewModel
    {
        public override bool HasErrors => false;
    }
}
