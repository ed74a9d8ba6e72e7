namespace Telrovik.DataModels.Permission
{
    /// <summary>
    /// Entity whose read and write access is governed by an <see cref="Permission.AccessControlList"/>.
    /// </summary>
    public interface IAccessListControlled
    {
        int Id { get; }

        int? AccessControlListId { get; set; }

        AccessControlList AccessControlList { get; set; }
    }
}
