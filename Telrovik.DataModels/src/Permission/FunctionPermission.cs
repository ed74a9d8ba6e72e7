namespace Telrovik.DataModels.Permission
{
    /// <summary>
    /// Whether a function allocation grants or withholds the function.
    /// </summary>
    public enum FunctionPermission
    {
        Deny = 0,
        Allow = 1
    }
}
