namespace Telrovik.BusinessObjects.Permissions
{
    /// <summary>
    /// List DTO of an object whose access is governed by an access control list.
    /// </summary>
    public interface IAccessListControlledDto
    {
    }
}
