namespace Telrovik.Repository
{
    /// <summary>
    /// Describes if and in which situaltion a hidden object should be made available.
    /// </summary>
    public enum DeletedScope
    {
        /// <summary>
        /// Hidden objects won't be loaded.
        /// </summary>
        Exclude,


        /// <summary>
        /// Presumably loads hidden objects only for administrators; the check itself is not in this
        /// enum.
        /// </summary>
        IncludeIfAdmin,

        /// <summary>
        /// Hidden objects will be loaded, regardless of security informations.
        /// </summary>
        Include,

        All = Include,
        NotDeleted = Exclude,
    }
}
