namespace Telrovik.DataModels.Interfaces
{
    /// <summary>
    /// Entity placed below an optional parent in a hierarchy.
    /// </summary>
    public interface IParent
    {
        int? ParentId { get; set; }
    }

    public interface IParent<TParent> : IParent
    {
        TParent Parent { get; set; }
    }
}
