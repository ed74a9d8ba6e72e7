namespace Telrovik.BusinessObjects.Common
{
    /// <summary>
    /// A DTO shown in the preview pane, with its change data.
    /// </summary>
    public interface IPreviewDto : IHasChangeData
    {
    }
}
