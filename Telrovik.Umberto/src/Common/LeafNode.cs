namespace Telrovik.Umberto.Common
{
    /// <summary>
    /// Child entry of a RootNode in the main window's tree.
    /// </summary>
    internal abstract class LeafNode : ViewModel
    {
        public abstract string Title { get; }
    }
}
