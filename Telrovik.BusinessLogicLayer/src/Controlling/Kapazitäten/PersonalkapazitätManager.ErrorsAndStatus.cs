/*
 * Checks the capacity distributions of part-time blocks and reports their state.
 * CheckForDuplicateKeys rejects incoming capacity DTOs that repeat a cost centre or a
 * distribution, throwing a DtoValidationException with a German message. GetErrors lazily yields
 * one error per problem found for each relevant part-time block. GetKapazitätenStatus condenses
 * the same data into null, false or true. Both of these pick their blocks through
 * GetTZBsFromValidKostenstellen.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AutoMapper;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.DataModels.Staff;
using Telrovik.Repository;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Controlling.Kapazitäten
{
    public partial class PersonalkapazitätManager : Manager<PersonalkapazitätManager> {
        /// <summary>
        /// Stops at the first problem it finds: duplicate cost centres are checked first, and only
        /// the first cost centre with duplicate distributions is reported.
        /// </summary>
        private static void CheckForDuplicateKeys(IEnumerable<KostenstellenkapazitätDto> dtos) {
            // Kostenstelle-Key
            var doppelteKostenstellen = dtos.GroupBy(dto => dto.Kostenstelle.Id).Where(g => g.Count() > 1).Select(g => g.First().Kostenstelle);
            if (doppelteKostenstellen.Any()) {
                // The suffix turns the message plural. For duplicated A, B and C the list becomes
                // "A, B und C"; a single duplicate A stays "A".
                string s = doppelteKostenstellen.Count() > 1 ? "n" : string.Empty;
                var doppelteKostenstellenAsString = doppelteKostenstellen.Last().ToString();
                if (doppelteKostenstellen.Count() - 1 > 0) {
                    doppelteKostenstellenAsString = string.Join(", ", doppelteKostenstellen.Take(doppelteKostenstellen.Count() - 1).Select(k => k.ToString())) + " und " + doppelteKostenstellenAsString;
                }

                throw new DtoValidationException(string.Empty, $"Die Kostenstelle{s} {doppelteKostenstellenAsString} wurde{s} mehrfach angegeben.");
            }

            // KostenstellenkapazitätsverteilungKey
            foreach (var kostenstelle in dtos.Where(dto => dto.Verteilungen != null)) {
                // Distributions count as equal when their cost unit id, project id and trimmed
                // comment match. A blank comment becomes empty, so " x" and "x" collide, as do
                // null and "  ".
                var doppelteKapazitäten = kostenstelle.Verteilungen.GroupBy(v => new {
                    Kostenträger = v.Kostenträger?.Id,
                    Projekt = v.Projekt?.Id,
                    Kommentar = string.IsNullOrWhiteSpace(v.Kommentar) ? string.Empty : v.Kommentar.Trim()
                }).Where(g => g.Count() > 1).Select(g => g.First());
                if (doppelteKapazitäten.Any()) {
                    // The text is built from the first distribution of each duplicate group, not
                    // from the grouping key.
                    var doppelteKapazitätenString = string.Join(", ", doppelteKapazitäten.Select(g => {
                        string result;
                        if (g.Kostenträger != null && g.Projekt != null) {
                            result = $"Kostenträger {g.Kostenträger} in Verbindung mit Projekt {g.Projekt}";
                        } else if (g.Kostenträger != null) {
                            result = $"Kostenträger {g.Kostenträger}";
                        } else if (g.Projekt != null) {
                            result = $"Projekt {g.Projekt}";
                        } else if (g.Kommentar != string.Empty) {
                            result = "Kommentar " + g.Kommentar;
                        } else {
                            throw new ArgumentOutOfRangeException();
                        }

                        // A comment is added in parentheses only when a cost unit or project
                        // already leads the text; otherwise it was already used as the label.
                        if (!string.IsNullOrEmpty(g.Kommentar)) {
                            if (g.Kostenträger != null || g.Projekt != null) {
                                result = result + " (" + g.Kommentar + ")";
                            }
                        }

                        return result;
                    }));
                    throw new DtoValidationException(string.Empty, $"Es wurden doppelte Kapazitäten auf der Kostenstelle {kostenstelle.Kostenstelle} angegeben: {doppelteKapazitätenString}");
                }
            }
        }

        private IQueryable<Kostenstellenkapazität> GetKapazitäten(int teilzeitblockId, int year, byte? quartal) {
            // A null quartal matches only whole-year rows (Quartal null), not every quarter of the
            // year.
            return kostenstellenkapazitätRepository.AllWithoutPermissions().Where(k => k.Teilzeitblock.Id == teilzeitblockId && k.Year == year && (quartal.HasValue ? k.Quartal == quartal.Value : !k.Quartal.HasValue));
        }

        public IQueryable<Kostenstellenkapazität> KostenstellenKapazitäten => kostenstellenkapazitätRepository.All();

        /// <summary>
        /// This is an iterator, so nothing is queried until the result is enumerated. Blocks are
        /// selected by the year of basis, but their capacities are read for the year of
        /// kapazitätenBasis when one is given. For example, basis 2024 with kapazitätenBasis 2023
        /// checks blocks current in 2024 against their 2023 capacities.
        /// </summary>
        public IEnumerable<KapazitätsverteilungError> GetErrors(BasisDto basis, BasisDto kapazitätenBasis = null) {
            var start = new DateTime(basis.Year, 1, 1);
            var end = start.AddYears(1);
            
            // The cheap Any check avoids loading people, capacities and distributions when no
            // block applies.
            if (!GetTZBsFromValidKostenstellen(start, end).Any()) {
                yield break;
            }
            
            // Every part-time block needs capacities of the capacity basis's year whose shares add
            // up to 100% per quarter (or for the whole year), and no cost centre may distribute
            // more than it holds.
            var year = (kapazitätenBasis ?? basis).Year;
            // Include loads the person, cost centres and distributions in the same query that
            // fills the array used by the loop.
            var teilzeitblöcke = GetTZBsFromValidKostenstellen(start, end)
                .Include(t => t.Person)
                .Include(t => t.Kapazitäten.Select(k => k.Kostenstelle))
                .Include(t => t.Kapazitäten.Select(k => k.Verteilungen))
                .ToArray();

            foreach (var teilzeitblock in teilzeitblöcke) {
                var person = Mapper.Map<PersonListDto>(teilzeitblock.Person);
                var kapazitäten = teilzeitblock.Kapazitäten.Where(k => k.Year == year).ToArray();
                // When a block has no capacities, only this error is yielded, because the loops
                // below then have nothing to visit.
                if (!kapazitäten.Any()) {
                    yield return new KapazitätsverteilungError { Person = person, Message = $"Für {year} sind keine Kapazitäten erfasst." };
                }

                // Groups by quarter, where a null key stands for a whole-year row. For example, Q1
                // shares of 0.5 and 0.3 sum to 0.8 and yield an error showing 80 %.
                foreach (var quartal in kapazitäten.GroupBy(k => k.Quartal)) {
                    var anteil = quartal.Sum(k => (decimal)k.Anteil);
                    if (anteil != 1m) {
                        yield return new KapazitätsverteilungError { Person = person, Message = $"Die Kapazitäten {(quartal.Key.HasValue ? "von Q" + quartal.Key + "/" : "für ")}{year} ergeben {anteil:P2} statt 100 %." };
                    }
                }

                // Only shares above 100 % are reported; distributions that sum to less are
                // accepted.
                foreach (var kapazität in kapazitäten.Where(k => k.Verteilungen != null && k.Verteilungen.Sum(v => (decimal)v.Anteil) > 1m)) {
                    yield return new KapazitätsverteilungError { Person = person, Kostenstelle = Mapper.Map<KostenstelleListDto>(kapazität.Kostenstelle), Message = "Die Verteilungen der Kostenstelle überschreiten 100 %." };
                }
            }
        }

        /// <summary>
        /// Part-time blocks with a positive part-time share that are current in [start, end) and
        /// whose department is not deleted.
        /// </summary>
        private IQueryable<Teilzeitblock> GetTZBsFromValidKostenstellen(DateTime start, DateTime end) {
            // A block is excluded when a later period of the same BasisType began on or before
            // start. For example, a block from March 2022 is dropped for start January 2024 if
            // such a period began in July 2023.
            return staffManager.People.SelectMany(p => p.Teilzeitblöcke
                .Where(t => t.Teilzeit > 0m && t.Abteilung.DeletedAt == null && t.Beginn < end
                            && !p.Zeiträume.Any(z => z.BasisType == t.BasisType && z.Beginn > t.Beginn && z.Beginn <= start)));
        }

        /// <summary>
        /// Returns null when no block applies. For Ist, every block current in each quarter needs a
        /// positive share for that year, either whole-year or for that quarter. Other types only
        /// need one positive share in the year. The shares are not summed here.
        /// </summary>
        internal bool? GetKapazitätenStatus(BasisDto basis) {
            var basisType = basis.Type;
            var start = new DateTime(basis.Year, 1, 1);
            var end = start.AddYears(1);

            if (!GetTZBsFromValidKostenstellen(start, end).Any()) {
                return null;
            }

            if (basisType == BasisDto.BasisType.Ist) {
                for (var q = 1; q <= 4; q++) {
                    // For q = 3 the quarter runs from 1 July up to, but not including, 1 October.
                    var quartalsstart = new DateTime(basis.Year, 1 + (q - 1) * 3, 1);
                    var quartalsende = quartalsstart.AddMonths(3);
                    if (!GetTZBsFromValidKostenstellen(quartalsstart, quartalsende).All(t => t.Kapazitäten.Any(k => k.Anteil.Numerator > 0 && k.Year == basis.Year && (k.Quartal == null || k.Quartal == q)))) {
                        return false;
                    }
                }

                return true;
            }

            return GetTZBsFromValidKostenstellen(start, end).All(t => t.Kapazitäten.Any(k => k.Anteil.Numerator > 0 && k.Year == basis.Year));
        }
    }
}
