using System;

namespace Telrovik.Client.Common.Changes
{
    /// <summary>
    /// Tells which type of objects changed.
    /// </summary>
    internal class RefreshEventArgs : EventArgs
    {
        public RefreshEventArgs(Type typeChanged)
        {
            TypeChanged = typeChanged;
        }

        public Type TypeChanged { get; }
    }
}
