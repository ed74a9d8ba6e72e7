using System;

namespace Telrovik.DataModels.Attachment
{
    /// <summary>
    /// Tasks may be added to entities of this type by anyone who can read them, not only by those
    /// who can write them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class TasksOnReadAttribute : Attribute
    {
    }
}
