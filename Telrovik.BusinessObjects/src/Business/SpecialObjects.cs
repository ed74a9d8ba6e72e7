namespace Telrovik.BusinessObjects.Business {
    /// <summary>
    /// Marks a placeholder filter entry that stands for no single object.
    /// </summary>
    public interface ISpecialObject {
    }

    /// <summary>
    /// Marks the filter entry that stands for all objects of a kind.
    /// </summary>
    public interface IAnyObject : ISpecialObject {
    }

    /// <summary>
    /// Marks the filter entry that stands for "without an object of this kind".
    /// </summary>
    public interface IEmptyObject : ISpecialObject {
    }

    /// <summary>
    /// Marks the filter entry that stands for "with any object of this kind".
    /// </summary>
    public interface INonEmptyObject : ISpecialObject {
    }
}
