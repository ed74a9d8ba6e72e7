using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AutoMapper;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Base.FastMapper;
using Telrovik.BusinessLogicLayer.Staff.Personaldaten;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;
using Telrovik.DataModels.Business.Kostenstelle;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.DataModels.Controlling.Kostenamortisation;
using Telrovik.DataModels.Controlling.Projektverwaltung;
using Telrovik.DataModels.Furtherfields;
using Telrovik.DataModels.Staff;
using Telrovik.Repository;
using Telrovik.Repository.Dapper;
using Telrovik.Shared;
using Telrovik.Utils.Extensions;
using Telrovik.Utils.Extensions.Monads;

namespace Telrovik.BusinessLogicLayer.Controlling.Kapazitäten
{
    public partial class PersonalkapazitätManager : Manager<PersonalkapazitätManager> {
        private static void CheckForDuplicateKeys(IEnumerable<KostenstellenkapazitätDto> dtos) {
            // Kostenstelle-Key
            var doppelteKostenstellen = dtos.GroupBy(dto => dto.Kostenstelle.Id).Where(g => g.Count() > 1).Select(g => g.First().Kostenstelle);
            if (doppelteKostenstellen.Any()) {
                // The suffix makes the message plural when more than one cost centre is
                // duplicated.
                string s = doppelteKostenstellen.Count() > 1 ? "n" : string.Empty;
                var doppelteKostenstellenAsString = doppelteKostenstellen.Last().ToString();
                if (doppelteKostenstellen.Count() - 1 > 0) {
                    // Joins all but the last name with commas and the last with "und", e.g. three
                    // names give "A, B und C".
                    doppelteKostenstellenAsString = string.Join(", ", doppelteKostenstellen.Take(doppelteKostenstellen.Count() - 1).Select(k => k.ToString())) + " und " + doppelteKostenstellenAsString;
                }

                // The first duplicate found stops validation; distribution duplicates are checked
                // only when cost centres are unique.
                throw new DtoValidationException(string.Empty, $"Die Kostenstelle{s} {doppelteKostenstellenAsString} wurde{s} mehrfach angegeben.");
            }

            // KostenstellenkapazitätsverteilungKey
            foreach (var kostenstelle in dtos.Where(dto => dto.Verteilungen != null)) {
                // Two distributions clash when cost unit, project and trimmed comment match; a
                // blank comment counts the same as no comment.
                var doppelteKapazitäten = kostenstelle.Verteilungen.GroupBy(v => new {
                    Kostenträger = v.Kostenträger?.Id,
                    Projekt = v.Projekt?.Id,
                    Kommentar = string.IsNullOrWhiteSpace(v.Kommentar) ? string.Empty : v.Kommentar.Trim()
                }).Where(g => g.Count() > 1).Select(g => g.First());
                if (doppelteKapazitäten.Any()) {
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
                            // Reached only when a group has neither cost unit, project nor
                            // comment.
                            throw new ArgumentOutOfRangeException();
                        }

                        // A comment is appended in brackets only when a cost unit or project
                        // already names the entry; otherwise it is the entry itself.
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
            // A null quarter selects only annual capacities, not all quarters of the year.
            return kostenstellenkapazitätRepository.AllWithoutPermissions().Where(k => k.Teilzeitblock.Id == teilzeitblockId && k.Year == year && (quartal.HasValue ? k.Quartal == quartal.Value : !k.Quartal.HasValue));
        }

        public IQueryable<Kostenstellenkapazität> KostenstellenKapazitäten => kostenstellenkapazitätRepository.All();

        public IEnumerable<KapazitätsverteilungError> GetErrors(BasisDto basis, BasisDto kapazitätenBasis = null) {
            var start = new DateTime(basis.Year, 1, 1);
            var end = start.AddYears(1);
            
            // With no part-time blocks in the year there is nothing to check, so the sequence ends
            // empty.
            if (!GetTZBsFromValidKostenstellen(start, end).Any()) {
                yield break;
            }
            
            // costgroupassignments
            var rows = GetCostGroupAssignments(basis).ToList();
            var baselineFullCapacityInvalidWarning = false;
            var kapazitätenStatus = GetKapazitätenStatus(kapazitätenBasis ?? basis);

            foreach (var row in rows) {
                for (var kg = 1; kg <= row.TotalCostGroupCount; ++kg) {
                    var anteil = row.GetAnteil(kg);
                    var file = $"claxxification: {kg}";
                    var position = (anteil.Item5 == null ? null : $", spalte: {anteil.Item5.Value.ToString("n2")}%");

                    // Incomplete capacities are only reported when a separate capacity basis was
                    // passed; with the default basis this check is skipped.
                    if (kapazitätenStatus == false && kapazitätenBasis != null) {
                        if (anteil.Item5 != null && Math.Round(anteil.Item5.Value, 2) > 0)
                            yield return new KapazitätsverteilungError(KapazitätsverteilungFehlerlevel.IncompleteKapazitäten, file, position, kg, "Batchlauf für Personalkapazitäten nicht vollständig durchgeführt.");
                    }

                    if (anteil.Item5 == null) {
                        // The flag limits the zero-distribution baseline warning to the first
                        // occurrence across all rows and cost groups.
                        if (!baselineFullCapacityInvalidWarning && anteil.Item3 == 0) {
                            yield return new KapazitätsverteilungError(KapazitätsverteilungFehlerlevel.FullMiss, file, position, kg, $"Leistungsverteilung von {TelrovikStrings.FullWorkCapacityName} {anteil.Item3.ToString("n2")}%, darf aber für die Baseline nicht '0' sein.");

                            baselineFullCapacityInvalidWarning = true;
                        }

                        // Rows without a full-capacity share yield at most one baseline warning
                        // per call and are never compared further.
                        continue;
                    } else if (Math.Round(anteil.Item5.Value, 2) > 0 && kapazitätenStatus == false && kapazitätenBasis != null) {
                        //incomplete kapa's
                        continue;
                    }

                    // A positive first share component marks a monetary gap; otherwise the gap is
                    // reported as time-only.
                    if (anteil.Item1 > 0) {
                        yield return new KapazitätsverteilungError(KapazitätsverteilungFehlerlevel.Monetary, file, position, kg, $"{TelrovikStrings.FullWorkCapacityName} {anteil.Item5.Value.ToString("n2")}%, Leistungsverteilung {anteil.Item3.ToString("n2")}%, Zeiterfassung {anteil.Item4.ToString("n2")}%, Oberfläche {anteil.Item2}");
                    } else {
                        yield return new KapazitätsverteilungError(KapazitätsverteilungFehlerlevel.Time, file, position, kg, $"{TelrovikStrings.FullWorkCapacityName} {anteil.Item5.Value.ToString("n2")}%, Leistungsverteilung {anteil.Item3.ToString("n2")}%, Zeiterfassung {anteil.Item4.ToString("n2")}%, Oberfläche {anteil.Item2}");
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no part-time block of a valid cost centre exists in the basis year, so
        /// callers must tell "no data" apart from "incomplete" (false).
        /// </summary>
        internal bool? GetKapazitätenStatus(BasisDto basis) {
            var basisType = basis.Type;
            var start = new DateTime(basis.Year, 1, 1);
            var end = start.AddYears(1);

            if (!GetTZBsFromValidKostenstellen(start, end).Any()) {
                return null;
            }

            if (basisType == BasisType.MonthlyAnalysis) {
                for (var q = 1; q <= 4; q++) {
                    // Quarter q starts at month 1 + (q - 1) * 3, e.g. q = 3 gives 1 July; the end
                    // is exclusive, three months later.
                    var quartalsstart = new DateTime(basis.Year, 1 + (q - 1) * 3, 1);
                    var quartalsende = quartalsstart.AddMonths(3);
                    // A quarter counts as covered when each part-time block has a positive share
                    // for the year that is either annual (no quarter) or for exactly this quarter.
                    // One uncovered quarter makes the whole year false.
                    if (!GetTZBsFromValidKostenstellen(quartalsstart, quartalsende).All(t => t.Kapazitäten.Any(k => k.Anteil.Numerator > 0 && k.Year == basis.Year && (k.Quartal == null || k.Quartal == q)))) {
                        return false;
                    }
                }

                return true;
            }

            // Non-monthly bases only need one positive share per block in the year, whatever its
            // quarter.
            return GetTZBsFromValidKostenstellen(start, end).All(t => t.Kapazitäten.Any(k => k.Anteil.Numerator > 0 && k.Year == basis.Year));
        }
    }
}
