using System;

namespace Telrovik.Utils.MEF
{
    /// <summary>
    /// Ranks exports of the same contract: where one is chosen, the highest Priority wins.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ImportPriorityAttribute : Attribute
    {
        public ImportPriorityAttribute(int priority) { Priority = priority; }

        public int Priority { get; }
    }
}
