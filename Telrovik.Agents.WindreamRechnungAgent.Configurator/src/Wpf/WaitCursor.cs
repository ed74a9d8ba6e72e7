/*
 * Shows the wait cursor while an instance lives. Dispose restores the previous override, so nested
 * instances unwind correctly when disposed in reverse order.
 */
using System;
using System.Windows.Input;

namespace Telrovik.Agents.WindreamRechnungAgent.Configurator.Wpf
{
    class WaitCursor : IDisposable
    {
        private readonly Cursor previousCursor;

        public WaitCursor()
        {
            this.previousCursor = Mouse.OverrideCursor;

            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose() => Mouse.OverrideCursor = previousCursor;
    }
}
