using System;
using System.Collections.Generic;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
    /// <summary>
    /// Placeholders a column type offers for its header text.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal class AvailableHeaderPlaceholdersAttribute : Attribute
    {
        public AvailableHeaderPlaceholdersAttribute(params string[] placeholders)
        {
            Placeholders = placeholders;
        }

        public IEnumerable<string> Placeholders { get; }
    }

    /// <summary>
    /// Header a new column of the type gets.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal class DefaultHeaderAttribute : Attribute
    {
        public DefaultHeaderAttribute(string defaultHeader)
        {
            DefaultHeader = defaultHeader;
        }

        public string DefaultHeader { get; }
    }
}
