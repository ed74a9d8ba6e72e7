using System;

namespace Telrovik.Umberto.Common
{
    /// <summary>
    /// Entry of a node's context menu.
    /// </summary>
    internal class MenuCommand : RelayCommand
    {
        public MenuCommand(string header, Action<object> onExecute)
            : base(onExecute)
        {
            Header = header;
        }

        public string Header { get; }
    }
}
