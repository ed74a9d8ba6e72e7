using System;
using System.Windows.Input;

namespace Telrovik.Client.Presentation.WpfHelpers
{
    /// <summary>
    /// Shows the wait cursor (or the given cursor) until disposed; the cursor shown before comes
    /// back then, so wait cursors can be nested.
    /// </summary>
    public sealed class WaitCursor : IDisposable
    {
        private readonly Cursor previousCursor;

        public WaitCursor() : this(Cursors.Wait)
        {
        }

        public WaitCursor(Cursor cursor)
        {
            previousCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = cursor;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = previousCursor;
        }
    }
}
