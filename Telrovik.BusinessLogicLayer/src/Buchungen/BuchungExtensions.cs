/*
 * Removes cancellation entries, and the entries they cancel, from a list of planning booking DTOs
 * in place, unless the caller asks to keep them.
 */
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;

namespace Telrovik.BusinessLogicLayer.Buchungen
{
    internal static class BuchungExtensions
    {
        public static void ExcludeStornierte<T>(this List<MinimalDto> list, bool showStornierte = false) where T : PlanungsbuchungDto
        {
            if (showStornierte)
            {
                return;
            }

            // An entry with Id 5 and StorniertId 3 is a cancellation, so both entries 5 and 3 are
            // removed from the list.
            var stornos = list.Cast<T>().Where(e => e.StorniertId != null).Select(s => s).ToArray();
            list.RemoveAll(e => stornos.Any(s => s.Id == e.Id) || stornos.Any(s => s.StorniertId == e.Id));
        }
    }
}
