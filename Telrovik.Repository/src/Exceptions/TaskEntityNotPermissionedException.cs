namespace Telrovik.Repository.Exceptions
{
    using System;

    /// <summary>
    /// Raised for task entities lacking permission. Only a message-taking constructor exists.
    /// </summary>
    [Serializable]
    public class TaskEntityNotPermissionedException : Exception
    {
        /// <summary>
        /// Instanziiert ein neues Objekt der <see cref="TaskEntityNotPermissionedException"/> Klasse.
        /// </summary>
        public TaskEntityNotPermissionedException(
            string message) : base(message)
        {
        }
    }
}
