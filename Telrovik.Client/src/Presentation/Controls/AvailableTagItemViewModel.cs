/*
 * One selectable tag string; HasErrors is fixed at false, so it never reports validation errors.
 */
namespace Telrovik.Client.Presentation.Controls
{
    internal class AvailableTagItemViewModel : ViewModel
    {

        public AvailableTagItemViewModel(string tag)
        {
            Tag = tag;
        }


        public string Tag { get; }
        public override bool HasErrors => false;
    }
}
