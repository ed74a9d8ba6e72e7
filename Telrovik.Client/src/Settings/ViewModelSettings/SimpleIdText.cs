/*
 * Id/text pair whose equality and hash code depend only on Id.
 */
namespace Telrovik.Client.Settings.ViewModelSettings
{
    public class SimpleIdText
    {
        public int Id { get; set; }
        public string Text { get; set; }

        public override bool Equals(System.Object obj)
        {
            SimpleIdText compare = obj as SimpleIdText;
            // Text is ignored, so two items with the same Id count as equal.
            return compare != null && this.Id == compare.Id;
        }

        // ReSharper disable once NonReadonlyMemberInGetHashCode
        public override int GetHashCode()
        {
            // The hash is derived from Id alone, which keeps it consistent with Equals.
            return 2108858624 + Id.GetHashCode();
        }
    }
}
