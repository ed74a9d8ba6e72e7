/*
 * Builds BO.Weitergabe records lazily from history entries that set WeitergabeDatum, newest first,
 * pairing each with the comment in effect then.
 */
namespace Telrovik.BusinessLogicLayer.Rechnung
{
    using Telrovik.DataModels.Rechnung;
    using System.Collections.Generic;
    using System.Linq;
    using BO = Telrovik.BusinessObjects.Rechnung;
    
    internal static class WeitergabeResolver
    {
        public static IEnumerable<BO.Weitergabe> Resolve(Aufteilung aufteilung, IEnumerable<HistoryItem> items)
        {
            var weitergaben = items
                .Where(i => i.Values.Any(v => v.Key == "WeitergabeDatum"))
                .OrderByDescending(i => i.ModifiedAt);

            // The newest entry gets the aufteilung's present comment; older ones inherit comments
            // read from history.
            var currentKommentar = aufteilung.WeitergabeKommentar;

            foreach (var weitergabe in weitergaben)
            {
                var result = new BO.Weitergabe
                {
                    Comment = currentKommentar,
                    Date = weitergabe.ModifiedAt,
                    Person = weitergabe.Person,
                };
                yield return result;

                // Read after yielding, so a comment stored here applies to the next, older entry;
                // entries without one keep the previous comment.
                if (weitergabe.Values.TryGetValue(nameof(Aufteilung.WeitergabeKommentar), out var comment))
                {
                    currentKommentar = (string)comment;
                }
            }
        }
    }
}
