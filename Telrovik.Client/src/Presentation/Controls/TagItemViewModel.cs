/*
 * One assigned tag shown as an item, holding its text read-only and never reporting errors.
 */
namespace Telrovik.Client.Presentation.Controls
{
    internal class TagItemViewModel : TagBaseItemViewModel
    {

        public TagItemViewModel(string tag)
        {
            Tag = tag;
        }


        public string Tag { get; }
    }
}
