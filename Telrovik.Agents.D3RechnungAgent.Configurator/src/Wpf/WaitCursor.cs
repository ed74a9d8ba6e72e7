/*
 * Sets the application-wide wait cursor for a using block, then restores the previous override
 * cursor, so nested blocks unwind correctly.
 */
using System;
using System.Windows.Input;

namespace Telrovik.Agents.D3RechnungAgent.Configurator.Wpf
{
    internal class WaitCursor : IDisposable
    {
        private readonly Cursor previousCursor;

        public WaitCursor()
        {
            this.previousCursor = Mouse.OverrideCursor;

            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = this.previousCursor;
        }
    }
}
