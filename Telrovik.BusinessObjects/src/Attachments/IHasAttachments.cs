namespace Telrovik.BusinessObjects.Attachments
{
    /// <summary>
    /// Marks a transfer object whose entity can carry files and tasks.
    /// </summary>
    public interface IHasAttachments
    {
        System.Collections.Generic.IEnumerable<FileDto> AttachedFiles { get; }

        System.Collections.Generic.IEnumerable<TaskDto> AttachedTasks { get; }
    }
}
