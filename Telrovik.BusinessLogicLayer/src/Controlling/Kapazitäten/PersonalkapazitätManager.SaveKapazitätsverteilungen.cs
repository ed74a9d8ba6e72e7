/*
 * Saves how one part-time block's capacity is split across cost centers for a year, or for one
 * quarter of a year. The method first runs all checks: licence, permission, deleted state,
 * quarter, the block's time range, plannability, the quarter-mode setting and the share sums. Only
 * after that does it open one repository transaction. Inside it, existing writable entries the
 * client did not send are deleted. Sent entries are then created, or updated together with their
 * distributions, and each is saved. The final commit turns entity validation failures into a
 * DtoValidationException.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;
using Telrovik.Shared;
using Telrovik.DataModels;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Kapazitäten;
using Telrovik.Repository;
using Telrovik.Repository.Exceptions;
using Telrovik.DataModels.Staff;
using Telrovik.Utils.Settings;

namespace Telrovik.BusinessLogicLayer.Controlling.Kapazitäten
{
    [RequiredModule(LicenseModule.Controlling)]
    public partial class PersonalkapazitätManager : Manager<PersonalkapazitätManager>
    {
        /// <summary>
        /// Replaces the stored cost-center shares for the given block, year and optional quarter
        /// with the sent list; an empty list passes the share checks, so only deletions happen.
        /// </summary>
        public void SaveKapazitätsverteilungen(int teilzeitblockId, int year, byte? quartal,
            IEnumerable<KostenstellenkapazitätDto> kostenstellenkapazitäten)
        {
            // The licence check runs before any argument check, so an unlicensed call fails even
            // when the list is null.
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Controlling));
            {
                if (kostenstellenkapazitäten == null)
                    throw new ArgumentNullException(nameof(kostenstellenkapazitäten));

                // The block itself and its two out flags drive the permission and deletion checks
                // that follow.
                var teilzeitblock = GetTeilzeitblock(teilzeitblockId, out bool isEditable, out bool isDeleted);
                // A block the user may not edit is still accepted if the user has permission for
                // at least one cost center among the block's existing capacities in this period.
                if (!isEditable && !IsAnyKostenstellePermissioned(GetKapazitäten(teilzeitblockId, year, quartal)))
                    throw new TelrovikSecurityException("Sie besitzen keine Berechtigung, die Kapazitäten für diese Person zu bearbeiten.", new Person[0]);
                if (isDeleted)
                    throw new InvalidOperationException("Für eine gelöschte Person können keine Kapazitäten mehr erfasst werden.");

                AssertValidQuartal(quartal, teilzeitblock);
                // A block with 0% part-time may only be saved with an empty list, which clears its
                // entries.
                if (teilzeitblock.Teilzeit == decimal.Zero && kostenstellenkapazitäten.Any())
                    throw new InvalidOperationException("Für diesen Zeitabschnitt können keine Kapazitäten erfasst werden, da der Teilzeitwert 0% ist.");
                // A block starting on 2023-05-10 is rejected for Q1/2023, since 5 > 1*3, but
                // accepted for Q2/2023, since 5 > 6 is false; without a quarter, only a start year
                // after the given year is rejected.
                if (teilzeitblock.Beginn.Year > year || (teilzeitblock.Beginn.Year == year && quartal != null && teilzeitblock.Beginn.Month > quartal * 3))
                    throw new ArgumentOutOfRangeException(nameof(year),
                        $"Die Kapazitäten können für diesen Zeitabschnitt nicht in {(quartal == null ? year.ToString() : "Q" + quartal + "/" + year)} gespeichert werden, da dieser erst " +
                        $"{(quartal == null ? teilzeitblock.Beginn.Year.ToString() : "am " + teilzeitblock.Beginn.ToString("d"))} beginnt.");
                AssertBeforeAustritt(year, quartal, teilzeitblock,
                    $"Die Kapazitäten können für diesen Zeitabschnitt nicht in {(quartal == null ? year.ToString() : "Q" + quartal + "/" + year)} gespeichert werden, weil das nach dem Austrittsdatum liegt.");
                // The period start is the first day of the quarter, e.g. quarter 3 gives month
                // (3-1)*3+1 = 7, so 1 July; without a quarter it is 1 January.
                var startDate = quartal != null ? new DateTime(year, ((int)quartal - 1) * 3 + 1, 1) : new DateTime(year, 1, 1);
                // If the person has a later block of the same basis type starting after this one
                // but on or before the period start, that block governs the period, so saving here
                // is refused.
                if (staffManager.People.WithId(teilzeitblock.PersonId).SelectMany(e => e.Zeiträume)
                    .Any(z => z.BasisType == teilzeitblock.BasisType && z.Beginn > teilzeitblock.Beginn && z.Beginn <= startDate))
                    throw new ArgumentOutOfRangeException(nameof(year),
                        $"Die Kapazitäten können für diesen Zeitabschnitt nicht in {(quartal == null ? year.ToString() : "Q" + quartal + "/" + year)} gespeichert werden, da es einen späteren Zeitabschnitt gibt, der in diesem Zeitraum gültig ist.");

                // check permission for checked basis_type,year,quartal combination
                if (!kostenstellenkapazitätRepository.CurrentPerson.IsAdmin && !IsPlannable(teilzeitblock.BasisType, year, quartal))
                {
                    // if permission not given and IST without quartal was chosen, then check the PLAN (which has no quartal) for permission
                    var isIstWithoutQuartal = teilzeitblock.BasisType == BasisType.Ist && quartal == null;
                    // For Ist without a quarter, a second check ignoring the quarter can still
                    // grant permission; any other combination fails at once.
                    if (!isIstWithoutQuartal || !IsPlannableIgnoreQuartal(teilzeitblock.BasisType, year))
                        throw new TelrovikSecurityException("Sie haben keine Berechtigung, um für diesen Zeitraum Kapazitäten speichern zu können.", new Person[0]);
                }

                // if basic capacity does not have quartal, a quartal is only allowed when entries are made for this teilzeitblock,year (else no kapazitäten would be present)
                if (teilzeitblock.BasisType == BasisType.Ist && teilzeitblock.Kapazitäten.All(k => k.Year != year || (k.Quartal == null ? null : (int?)k.Quartal) != quartal))
                {
                    // check if kapazitaeten are present, but simultaneosly enforced quartals are not overridden in the wrong direction
                    if (SettingsProvider<Settings>.Default.PersonalkapazitätenIstQuartal && quartal == null)
                        throw new ArgumentException(
                            "Es wurde versucht, Kapazitäten ohne Quartal zu speichern, obwohl die quartalsweise Kapazitätserfassung aktiviert ist. " +
                            "Dies ist nur möglich, wenn bereits Kapazitäten für die Basis vorliegen, was nicht der Fall ist.",
                            nameof(quartal));
                    // With quarter-wise entry switched off, a quarter is accepted only for a
                    // period that already has quarterly entries.
                    if (!SettingsProvider<Settings>.Default.PersonalkapazitätenIstQuartal && quartal != null)
                        throw new ArgumentException(
                            "Es wurde versucht, Kapazitäten mit Quartal zu speichern, obwohl die quartalsweise Kapazitätserfassung deaktiviert ist. " +
                            "Dies ist nur möglich, wenn bereits Kapazitäten für die Basis vorliegen, was nicht der Fall ist.",
                            nameof(quartal));
                }

                // check the sum of the anteile of all kostenstellenkapazitäten
                if (kostenstellenkapazitäten.Any())
                {
                    // The shares must add up to exactly 1 with no rounding: 0.6 + 0.4 passes,
                    // while 0.6 + 0.3 fails as under 100%.
                    var anteil = kostenstellenkapazitäten.Select(k => k.Anteil).Sum();
                    if (anteil > 1m)
                        throw new ArgumentOutOfRangeException(nameof(kostenstellenkapazitäten), "Die Summe der Kostenstellenverteilungen überschreitet 100%");
                    if (anteil < 1m)
                        throw new ArgumentOutOfRangeException(nameof(kostenstellenkapazitäten), "Die Summe der Kostenstellenverteilungen unterschreitet 100%");
                }

                // validate each kst
                var invalidVertailungssummeKostenstellen = kostenstellenkapazitäten
                    .Where(kv => kv.Verteilungen != null && Math.Round((decimal)kv.Verteilungen.Sum(v => v.Anteil), 2) > 1);
                // Distribution sums are rounded to two places before comparing, so 1.004 passes
                // and 1.006 fails; a cost center with null distributions is skipped.
                if (invalidVertailungssummeKostenstellen.Any())
                    throw new DtoValidationException(invalidVertailungssummeKostenstellen.Select(kv =>
                        new ValidationError(nameof(kv.Anteil), $"Die Kapazitäten der Kostenstelle {kv.Kostenstelle.Nummer} {kv.Kostenstelle.Name} überschreiten 100%")));

                CheckForDuplicateKeys(kostenstellenkapazitäten);

                // All deletes and saves below share this transaction and are committed only once,
                // at the end, after every entry has been handled.
                using var transaction = transactionFactory.CreateRepositoryTransaction();
                var kapazitätRepo = transaction.GetDataRepository<Kostenstellenkapazität>();
                // Distributions go through a permissive repository, while cost-center capacities
                // use the data repository, whose writability predicate gates the deletes and
                // updates.
                var verteilungRepo = transaction.GetPermissiveRepository<Kapazitätsverteilung>();
                // Query all existing kostenstellenkapazität associated with this basis,year,quartal combination
                var existingKstKaps = kapazitätRepo.All()
                    .Where(e => e.TeilzeitblockId == teilzeitblockId && e.Year == year && (quartal == null ? e.Quartal == null : (int?)e.Quartal == quartal));

                // delete all kräfte which are not been sent from the client side
                var kstIds = kostenstellenkapazitäten.Select(k => k.Kostenstelle.Id).ToArray();
                // The predicate is a plain delegate, so it is applied in memory after the query is
                // materialised; existing entries that are not writable are neither deleted nor
                // modified.
                var isWritableFunc = kapazitätRepo.GetIsWritableFunc();
                var notSentKstKänpazitäten = existingKstKaps
                    .Where(e => !kstIds.Contains(e.KostenstelleId))
                    .ToArray()
                    .Where(isWritableFunc)
                    .ToArray();
                // Entries whose cost center is missing from the sent list are removed before the
                // remaining ones are loaded for lookup.
                kapazitätRepo.Delete(notSentKstKänpazitäten);

                // put all kst into a dictionary (needed for quick lookup)
                Dictionary<int, Kostenstellenkapazität> kstKaps = existingKstKaps.IncludeReferences<Kostenstellenkapazität, KostenstellenkapazitätDto>()
                    .Include(k => k.Teilzeitblock.Abteilung).ToDictionary(k => k.KostenstelleId);

                // iterate over kostenstellenkapazitäten received from client
                foreach (var kostenstellenkapazität in kostenstellenkapazitäten)
                {
                    // try to get associated kostenstellenkapazität from our database
                    if (!kstKaps.TryGetValue(kostenstellenkapazität.Kostenstelle.Id, out var kostenstellenkapazitätEntity))
                    {
                        try
                        {
                            // New entries come from mapping the DTO; a mapping failure caused
                            // directly by ArgumentOutOfRangeException points to the cost center.
                            kostenstellenkapazitätEntity = Mapper.Map<Kostenstellenkapazität>(kostenstellenkapazität);
                        }
                        catch (AutoMapperMappingException e) when (e.InnerException is ArgumentOutOfRangeException)
                        {
                            throw new DtoValidationException(nameof(Kostenstellenkapazität.Kostenstelle),
                                "Eine angegebene Kostenstelle existiert nicht (mehr) oder Sie haben keine ausreichende Berechtigung.");
                        }
                        catch (AutoMapperMappingException e) when (e.InnerException?.InnerException is ArgumentOutOfRangeException)
                        {
                            // The same exception one level deeper points to a cost object or
                            // project inside the distributions instead.
                            throw new DtoValidationException(string.Empty,
                                "Ein angegebener Kostenträger oder ein angegebenes Projekt existiert nicht (mehr) oder Sie haben keine ausreichende Berechtigung.");
                        }

                        // Block, year and quarter come from the method arguments, not from the
                        // DTO, so the new entry always lands in the validated period.
                        kostenstellenkapazitätEntity.Teilzeitblock = teilzeitblock;
                        kostenstellenkapazitätEntity.Year = (short)year;
                        kostenstellenkapazitätEntity.Quartal = quartal;
                    }
                    else
                    {
                        // modify
                        if (!isWritableFunc(kostenstellenkapazitätEntity)) continue;

                        // For an entry that is not writable, the continue above skips this update
                        // and also its save.
                        if (kostenstellenkapazitätEntity.Anteil != kostenstellenkapazität.Anteil)
                            kostenstellenkapazitätEntity.Anteil = kostenstellenkapazität.Anteil;

                        // select all kapazitätsverteilungen that have been deleted from DTO
                        if (kostenstellenkapazitätEntity.Verteilungen != null &&
                            kostenstellenkapazitätEntity.Verteilungen.Where(k => !(kostenstellenkapazität.Verteilungen ?? Array.Empty<KapazitätsverteilungDto>()).Any(kv => kv.Id == k.Id)).ToArray()
                                is Kapazitätsverteilung[] removedItems)
                        {
                            // removedItems is an array built before the loop, so removing from
                            // Verteilungen while looping does not disturb the enumeration.
                            foreach (var removedItem in removedItems)
                            {
                                // remove from DL and delete from database
                                kostenstellenkapazitätEntity.Verteilungen.Remove(removedItem);
                                verteilungRepo.Delete(removedItem);
                            }
                        }


                        // add new or modify existing entries
                        foreach (var kv in kostenstellenkapazität.Verteilungen ?? Array.Empty<KapazitätsverteilungDto>())
                        {
                            try 
                            { 
                                // Id 0 marks a new distribution; any other id must match one still
                                // on the entity, or Single throws.
                                if (kv.Id == 0)
                                    kostenstellenkapazitätEntity.Add(Mapper.Map<Kapazitätsverteilung>(kv));
                                else
                                {
                                    var kapaVertEntity = kostenstellenkapazitätEntity.Verteilungen.Single(e => e.Id == kv.Id);
                                    // The DTO values are mapped onto the existing distribution,
                                    // which is then removed and added again through the entity's
                                    // own Remove and Add.
                                    var updateKapaVert = Mapper.Map(kv, kapaVertEntity);
                                    kostenstellenkapazitätEntity.Remove(kapaVertEntity);
                                    kostenstellenkapazitätEntity.Add(updateKapaVert);
                                }
                            } 
                            catch (AutoMapperMappingException e) when (e.InnerException is ArgumentOutOfRangeException)
                            {
                                throw new DtoValidationException(string.Empty,
                                    "Ein angegebener Kostenträger oder ein angegebenes Projekt existiert nicht (mehr) oder Sie haben keine ausreichende Berechtigung.");
                            }
                        }
                    }

                    try
                    {
                        // With the setting enabled, each distribution's cost object or project
                        // must belong to this entry's cost center before the entry is saved.
                        if (SettingsProvider<Settings>.Default.PersonalkapazitätenKStKTrProj) CheckKTrProjForKSt(kostenstellenkapazitätEntity);
                        kapazitätRepo.Save(kostenstellenkapazitätEntity);
                    }
                    catch (EntityNotWritableException)
                    {
                        // A write refused by the repository on save is reported as a permission
                        // error naming the cost center.
                        throw new TelrovikSecurityException($"Sie haben keine Berechtigung, eine Kapazität für die Kostenstelle {kostenstellenkapazitätEntity.Kostenstelle} anzulegen.",
                            kostenstellenkapazitätEntity);
                    }
                }
                // The commit runs only after every sent entry has been handled; an exception
                // before this point means no commit.
                CommitTransaction(transaction);
            }
        }

        /// <summary>
        /// A null quarter always passes; a given quarter must be 1 to 4 and is allowed only for Ist
        /// blocks.
        /// </summary>
        private static void AssertValidQuartal(byte? quartal, Teilzeitblock teilzeitblock)
        {
            if (quartal != null)
            {
                if (teilzeitblock.BasisType != BasisType.Ist)
                    throw new ArgumentException("Ein Quartal darf nur für Ist-Kapazitäten angegeben werden.", nameof(quartal));

                if (quartal < 1 || quartal > 4)
                    throw new ArgumentOutOfRangeException(nameof(quartal), "Die Quartalsnummer kann nur zwischen 1 und 4 liegen.");
            }
        }

        /// <summary>
        /// Reads the Kostenträger and Projekt navigation properties of each distribution, so these
        /// must be loaded or reachable when it runs.
        /// </summary>
        private void CheckKTrProjForKSt(Kostenstellenkapazität kostenstellenkapazität)
        {
            int kstTarget = kostenstellenkapazität.Kostenstelle.Id;
            foreach (var verteilung in kostenstellenkapazität.Verteilungen)
            {
                // Only distributions with a cost object are checked here; that cost object's cost
                // center must equal the entry's cost center.
                if (verteilung.KostenträgerId is int kt && verteilung.Kostenträger.KostenstelleId != kstTarget)
                    throw new DtoValidationException(
                        nameof(Kapazitätsverteilung.Kostenstelle),
                        $"{kostenstellenkapazität.Kostenstelle} ist nicht die Federführende Abteilung des Kostenträgers {verteilung.Kostenträger}"
                    );
                // Likewise, a distribution with a project needs the project's cost center to equal
                // the entry's.
                if (verteilung.ProjektId is int pr && verteilung.Projekt.KostenstelleId != kstTarget)
                    throw new DtoValidationException(
                        nameof(Kapazitätsverteilung.Kostenstelle),
                        $"{kostenstellenkapazität.Kostenstelle} ist nicht als Kostenstelle des Projekts {verteilung.Projekt} eingetragen"
                    );
            }
        }

        /// <summary>
        /// Commits the transaction and converts entity validation failures into one
        /// DtoValidationException listing every property error.
        /// </summary>
        private static void CommitTransaction(RepositoryTransaction transaction)
        {
            try
            {
                transaction.Commit();
            }
            catch (Exception e)
            {
                // Each property error of each failing entity becomes its own ValidationError, with
                // the property name and the message.
                if (e is System.Data.Entity.Validation.DbEntityValidationException ex)
                {
                    var errors = new List<ValidationError>();
                    foreach (var r in ex.EntityValidationErrors)
                        foreach (var ve in r.ValidationErrors)
                            errors.Add(new ValidationError(ve.PropertyName, ve.ErrorMessage));

                    throw new DtoValidationException(errors);
                }

                // Any other exception is rethrown unchanged with its original stack trace.
                throw;
            }
        }
    }
}
