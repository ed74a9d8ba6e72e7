/*
 * Reads and saves Steuerschlüssel records, guarded by a licence check for the Rechnung module.
 * Reads come straight from the injected repository, while saving runs inside one repository
 * transaction. Saving treats the submitted list as the complete set. Stored records missing from
 * it are refused, soft-deleted or removed depending on what still references them. New records are
 * mapped to entities, and existing ones are checked for unchanged Schlüssel and Steuersatz before
 * being mapped onto the stored entity. All collected entities are saved together and then
 * committed.
 */
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.BusinessBaseObjects;
using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Repository;
using Telrovik.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.BusinessLogicLayer.Buchungen
{

    [RequiredModule(LicenseModule.Rechnung)]
    public class SteuerschlüsselManager : ObjectManager<SteuerschlüsselManager>
    {
        /// <summary>
        /// Used only for reads; SaveSteuerschlüssels takes its repositories from the transaction
        /// instead.
        /// </summary>
        private readonly PermissiveRepository<Steuerschlüssel> permissiveSteuerschlüsselRepository;
        private readonly RepositoryTransactionFactory repositoryTransactionFactory;

        public SteuerschlüsselManager(PermissiveRepository<Steuerschlüssel> permissiveSteuerschlüsselRepository, RepositoryTransactionFactory repositoryTransactionFactory)
        {
            // The licence check runs at construction as well as at the start of each public
            // member.
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Rechnung));
            this.permissiveSteuerschlüsselRepository = permissiveSteuerschlüsselRepository;
            this.repositoryTransactionFactory = repositoryTransactionFactory;
        }

        public IQueryable<SteuerschlüsselDto> Steuerschlüssels
        {
            get
            {
                LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Rechnung));
                // Leaves out soft-deleted records (IsDeleted), and the typed ToList call produces
                // the DTO query this property returns.
                return permissiveSteuerschlüsselRepository.All().Where(s => !s.IsDeleted).ToList<SteuerschlüsselDto>();
            }
        }

        [RequiredFunction(new uint[] { FunctionConstants.StammdatenBearbeiten })]
        public IQueryable<SteuerschlüsselDto> GetAllSteuerschlüssels()
        {
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Rechnung));
            // The function check is invoked explicitly here, in addition to being declared by the
            // attribute.
            new RequiredFunctionAttribute(new uint[] { FunctionConstants.StammdatenBearbeiten }).OnMethodEntry();
            // Unlike the Steuerschlüssels property, this also returns soft-deleted records.
            return permissiveSteuerschlüsselRepository.All().ToList<SteuerschlüsselDto>();
        }


        [RequiredFunction(new uint[] { FunctionConstants.StammdatenBearbeiten })]
        public void SaveSteuerschlüssels(IEnumerable<SteuerschlüsselDto> steuerschlüssels)
        {
            LicenseManager.OnMethodEntry(new RequiredModuleAttribute(LicenseModule.Rechnung));
            new RequiredFunctionAttribute(new uint[] { FunctionConstants.StammdatenBearbeiten }).OnMethodEntry();
            using (var repositoryTransaction = repositoryTransactionFactory.CreateRepositoryTransaction())
            {
                var steuerschlüsselrepo = repositoryTransaction.GetPermissiveRepository<Steuerschlüssel>();
                var aufteilungRepository = repositoryTransaction.GetPermissiveRepository<Aufteilung>();
                var updated = new List<Steuerschlüssel>();

                var ids = steuerschlüssels.Select(l => l.Id).ToArray();
                // Every stored record whose Id is absent from the submitted list is a deletion
                // candidate, including records already marked deleted. Example: stored Ids 1, 2
                // and 3 with submitted Ids 1, 3 and 0 make Id 2 a candidate.
                var deletions = steuerschlüsselrepo.All().Where(e => !ids.Contains(e.Id)).ToArray();
                foreach (var deleted in deletions)
                {
                    // A Kostenart reference aborts the whole save, and the exception leaves before
                    // Commit is reached.
                    if (Manager<BusinessBaseObjectManager>.Instance.Kostenarts.Any(k => k.SteuerschlüsselId == deleted.Id))
                    {
                        throw new DtoValidationException(string.Empty, $"Der Steuerschlüssel {deleted} ist mindestens einer Kostenart zugeordnet.");
                    }
                    else if (aufteilungRepository.All().Any(a => a.SteuerschlüsselId == deleted.Id))
                    {
                        // Records still used by an Aufteilung are kept and only flagged, so those
                        // references stay resolvable, and they are saved with the rest.
                        deleted.IsDeleted = true;
                        updated.Add(deleted);
                    }
                    else
                    {
                        // Records without any reference are removed outright.
                        steuerschlüsselrepo.Delete(deleted);
                    }
                }

                foreach (var steuerschlüssel in steuerschlüssels)
                {
                    // Validation happens after the deletion pass, but before anything is
                    // committed.
                    steuerschlüssel.ExpectValid();
                    if (steuerschlüssel.Id == 0)
                    {
                        // New Dto - create mew Entry
                        if (steuerschlüssels.Where(s => s != steuerschlüssel).Any(s => s.Schlüssel == steuerschlüssel.Schlüssel))
                        {
                            // The check compares against every other submitted DTO, whether new or
                            // existing. Example: a new record with Schlüssel "A" alongside an
                            // existing submitted record with "A" fails.
                            throw new DtoValidationException("Schlüssel", $"{steuerschlüssel}: Ein Steuerschlüssel mit diesem Schlüsselwert existiert bereits.");
                        }

                        updated.Add(Mapper.Map<Steuerschlüssel>(steuerschlüssel));
                    }
                    else
                    {
                        // Update exisiting entry
                        var existing = steuerschlüsselrepo.Get(steuerschlüssel.Id);
                        if (existing == null)
                        {
                            // A non-zero Id that matches no stored record aborts the save.
                            throw new EntityNotFoundException(typeof(Steuerschlüssel), steuerschlüssel.Id);
                        }

                        var unchangableErrors = GetUnchangableErrors(existing, steuerschlüssel);
                        if (unchangableErrors.Any())
                        {
                            // Both field errors are collected first, so a change to Schlüssel and
                            // Steuersatz is reported in one exception.
                            throw new DtoValidationException(unchangableErrors);
                        }
                        // Mapping onto the loaded entity updates it in place instead of creating a
                        // new one.
                        var updatedEntry = Mapper.Map<SteuerschlüsselDto, Steuerschlüssel>(steuerschlüssel, existing);
                        updated.Add(updatedEntry);
                    }
                }

                // One Save call covers new, updated and soft-deleted entities, while hard
                // deletions were already issued through Delete.
                steuerschlüsselrepo.Save(updated);
                repositoryTransaction.Commit();
            }
        }

        /// <summary>
        /// Lazy iterator that yields one error per protected field that differs, so it yields zero,
        /// one or two errors.
        /// </summary>
        private static IEnumerable<ValidationError> GetUnchangableErrors(Steuerschlüssel existing, SteuerschlüsselDto changed)
        {
            if (changed.Schlüssel != existing.Schlüssel)
            {
                yield return new ValidationError("Schlüssel", $"{changed}: Der Steuerschlüssel kann nachträglich nicht geändert werden.");
            }

            if (changed.Steuersatz != existing.Steuersatz)
            {
                yield return new ValidationError("Steuersatz", $"{changed}: Der Steuersatz kann nachträglich nicht geändert werden.");
            }
        }
    }

    public class SteuerschlüsselProfile : DtoProfile
    {

        public SteuerschlüsselProfile()
        {
            // ReverseMap also allows the DTO-to-entity mapping that SaveSteuerschlüssels relies
            // on.
            CreateMap<Steuerschlüssel, SteuerschlüsselDto>().ReverseMap();
        }

    }
}
