/*
 * Process-wide static event, raised only from within this assembly, with a null sender and empty
 * EventArgs.
 */
using System;

namespace Telrovik.DataAccessLayer.EventHandlers {
    public static class GroupStructureChangedProvider {
        public static event EventHandler GroupStructureChanged;

        internal static void OnGroupStructureChanged() {
            GroupStructureChanged?.Invoke(null, new EventArgs());
        }
    }
}
