namespace Telrovik.BusinessObjects.Business
{
    /// <summary>
    /// Marks the filter entry that stands for all objects of a kind.
    /// </summary>
    public interface IAnyObject
    {
    }

    /// <summary>
    /// Marks the filter entry that stands for "without an object of this kind".
    /// </summary>
    public interface IEmptyObject
    {
    }

    /// <summary>
    /// Marks the filter entry that stands for "with any object of this kind".
    /// </summary>
    public interface INonEmptyObject
    {
    }
}
