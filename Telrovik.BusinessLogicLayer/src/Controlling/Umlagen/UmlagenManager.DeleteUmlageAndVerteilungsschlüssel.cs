/*
 * Deletes allocations (Umlagen), checks the allocations of a basis for errors before they are
 * calculated, and loads distribution keys (Verteilungsschlüssel) for preview and editing. Each
 * public method picks the entity type from an enum with a switch and then works through the
 * repository for that type: umlagenRepositoryProvider for allocations, and
 * kostenstellenschlüsselRepository or kostenträgerschlüsselRepository for keys.
 * CheckUmlagenForErrors combines three error sources: the capacity errors from
 * personalkapazitätManager, the key errors, and the per-allocation validation built in
 * GetUmlageValidationErrors. Key previews tie keys to allocations in memory by matching
 * VerteilungsschlüsselId against the key's Id.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AutoMapper;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.BusinessBaseObjects;
using Telrovik.BusinessLogicLayer.Controlling.Kapazitäten;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Kapazitäten;
using Telrovik.BusinessObjects.Controlling.Umlagen;
using Telrovik.DataModels;
using Telrovik.DataModels.Controlling.Umlage;
using Telrovik.Repository;
using Telrovik.Shared;
using Telrovik.Utils;

namespace Telrovik.BusinessLogicLayer.Controlling.Umlagen
{
    // Umlagen Verwaltung
    public partial class UmlagenManager : ObjectManager<UmlagenManager>
    {
        #region Crud

        /// <summary>
        /// Picks the entity type from the preview's Art and deletes the record with that Id from
        /// the matching repository. An Art with no case here throws NotImplementedException, so a
        /// new allocation kind needs its own case before it can be deleted.
        /// </summary>
        [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Umlagen })]
        public void DeleteUmlage(UmlagePreviewDto umlage)
        {
            switch (umlage.Art)
            {
                case UmlagePreviewDto.UmlageArt.KostenstelleKostenstelle:
                    DeleteEntity<KStKStUmlage>(umlage.Id, umlagenRepositoryProvider.GetDataRepository<KStKStUmlage>(), null);
                    break;

                case UmlagePreviewDto.UmlageArt.KoppelumlageResUmlageMat:
                    DeleteEntity<VariableKStKStUmlage>(umlage.Id, umlagenRepositoryProvider.GetDataRepository<VariableKStKStUmlage>(), null);
                    break;

                case UmlagePreviewDto.UmlageArt.KostenstelleKostentraeger:
                    DeleteEntity<KStKTrUmlage>(umlage.Id, umlagenRepositoryProvider.GetDataRepository<KStKTrUmlage>(), null);
                    break;

                case UmlagePreviewDto.UmlageArt.KostentraegerKostentreger:
                    DeleteEntity<KTrKTrUmlage>(umlage.Id, umlagenRepositoryProvider.GetDataRepository<KTrKTrUmlage>(), null);
                    break;

                case UmlagePreviewDto.UmlageArt.Gehalt:
                    DeleteEntity<Gehaltsumlage>(umlage.Id, umlagenRepositoryProvider.GetDataRepository<Gehaltsumlage>(), null);
                    break;

                case UmlagePreviewDto.UmlageArt.ProjektKostenstelle:
                    DeleteEntity<ProjektKStUmlage>(umlage.Id, umlagenRepositoryProvider.GetDataRepository<ProjektKStUmlage>(), null);
                    break;

                case UmlagePreviewDto.UmlageArt.ProjektProjekt:
                    DeleteEntity<ProjektProjektUmlage>(umlage.Id, umlagenRepositoryProvider.GetDataRepository<ProjektProjektUmlage>(), null);
                    break;

                default:
                    throw new NotImplementedException("Für diesen Umlagentyp kann keine Löschung ausgeführt werden.");
            }
        }

        /// <summary>
        /// Loads the allocations of all seven kinds for the basis, validates each one and returns
        /// only the previews that have at least one error. If every allocation is valid, the result
        /// is an empty list.
        /// </summary>
        private IEnumerable<UmlagePreviewDto> GetUmlageValidationErrors(BasisDto basis)
        {
            // The three kinds that reference a distribution key load it together with the
            // allocation, so CheckUmlage can see the key. The other four kinds are loaded without
            // it.
            var kStKStUmlagen =
                GetMappedListById<KStKStUmlage, KStKStUmlageDto>(basis)
                    .Include( u => u.Verteilungsschlüssel )
                    .ToArray();

            var variableKStKStUmlagen =
                GetMappedListById<VariableKStKStUmlage, VariableKStKStUmlageDto>(basis)
                    .ToArray();

            var KStKTrUmlagen =
                GetMappedListById<KStKTrUmlage, KStKTrUmlageDto>(basis)
                    .Include(u => u.Verteilungsschlüssel)
                    .ToArray();

            var KTrKTrUmlagen =
                GetMappedListById<KTrKTrUmlage, KTrKTrUmlageDto>(basis)
                    .Include(u => u.Verteilungsschlüssel)
                    .ToArray();

            var ProjektKStUmlagen =
                GetMappedListById<ProjektKStUmlage, ProjektKStUmlageDto>(basis)
                    .ToArray();

            var ProjektProjektUmlagen =
                GetMappedListById<ProjektProjektUmlage, ProjektProjektUmlageDto>(basis)
                    .ToArray();

            var GehaltsUmlagen =
                GetMappedListById<Gehaltsumlage, GehaltsumlageDto>(basis)
                    .ToArray();            

            // OfType<Umlage> turns the first array into a sequence of the common base type, so the
            // arrays of the other six kinds can be concatenated onto it into one Umlage array.
            var allUmlagen = kStKStUmlagen.OfType<Umlage>().Concat(variableKStKStUmlagen).Concat(KStKTrUmlagen).Concat(KTrKTrUmlagen).Concat(ProjektKStUmlagen).Concat(ProjektProjektUmlagen).Concat(GehaltsUmlagen).ToArray();

            var validationErrorList = new List<UmlagePreviewDto>();

            foreach (var umlage in allUmlagen)
            {
                var umlageDto = Mapper.Map<UmlagePreviewDto>(umlage);
                // Validate fills ValidationErrors first, and the results of CheckUmlage are then
                // appended. The Any check below therefore covers both sources.
                umlageDto.Validate();

                umlageDto.ValidationErrors.AddRange(CheckUmlage(umlage));

                if (umlageDto.ValidationErrors.Any())
                {
                    validationErrorList.Add(umlageDto);
                }
            }

            return validationErrorList;
        }

        #endregion Crud

        /// <summary>
        /// Throws InvalidOperationException when the basis has no allocations. Otherwise it returns
        /// all three error lists, each one materialised as an array.
        /// </summary>
        public UmlageCheckResult CheckUmlagenForErrors(BasisDto basis, BasisDto kapazitätenBasis)
        {
            // Sicherheitsabfrage, um einen Exception zu werfen, falls keine Umlagen in der gewählten Basis vorhanden sind.
            if (!HasUmlagen(basis))
            {
                throw new InvalidOperationException("Es sind keine Umlagen vorhanden, daher kann keine Umlagenberechnung ausgeführt werden.");
            }

            // The initializer runs in the order written, so the capacity errors, which use
            // kapazitätenBasis, are computed before the key errors and the allocation errors,
            // which use only basis.
            return new UmlageCheckResult
            {
                KapazitätsverteilungErrors = personalkapazitätManager.GetErrors(basis, kapazitätenBasis).ToArray(),
                VerteilungsschlüsselErrors = GetVerteilungsschlüsselErrors(basis).ToArray(),
                UmlageErrors = GetUmlageValidationErrors(basis).ToArray()
            };
        }

        private IQueryable<BasisDto> GetUmlagenBasisList()
        {
            // Union keeps each basis only once, so a year and type used by several allocation
            // kinds gives a single entry.
            return GetBasis<KStKStUmlage>().Union(GetBasis<VariableKStKStUmlage>()).Union(GetBasis<KStKTrUmlage>()).Union(GetBasis<KTrKTrUmlage>()).Union(GetBasis<ProjektKStUmlage>()).Union(GetBasis<ProjektProjektUmlage>()).Union(GetBasis<Gehaltsumlage>());
        }

        /// <summary>
        /// Gibt die für eine bestimmte Verteilungsschlüsselart vorhandenen Basen zurück.
        /// </summary>
        /// <param name="type">Die Verteilungsschlüsselart.</param>
        [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Umlagen })]
        public BasisDto[] GetAvailableBasis(VerteilungsschlüsselType type)
        {
            // Projects the type and year of each key of the chosen kind into a BasisDto and
            // applies Distinct to the result. Any other key kind throws
            // ArgumentOutOfRangeException.
            switch (type)
            {
                case VerteilungsschlüsselType.Kostenstellenschlüssel:
                    return kostenstellenschlüsselRepository.All().Select(p => new BasisDto { Type = (BasisDto.BasisType)p.BasisType, Year = p.BasisYear }).Distinct().ToArray();
                case VerteilungsschlüsselType.Kostenträgerschlüssel:
                    return kostenträgerschlüsselRepository.All().Select(p => new BasisDto { Type = (BasisDto.BasisType)p.BasisType, Year = p.BasisYear }).Distinct().ToArray();
                default:
                    throw new ArgumentOutOfRangeException("type", string.Format("Für den Typ '{0}' konnte keine gültige Basis ermittelt werden.", type));
            }
        }

        #region Verteilungsschlüssel

        /// <summary>
        /// With schlüsselId 0, this builds an empty new key of the given type. Any other id loads
        /// the stored key and throws EntityNotFoundException if none exists. The editor also
        /// receives every possible target: cost centres for Kostenstellenschlüssel, cost objects
        /// for Kostenträgerschlüssel.
        /// </summary>
        [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Umlagen })]
        public VerteilungsschlüsselEditorDto GetSingleVerteilungsschlüssel(int schlüsselId, VerteilungsschlüsselType type)
        {
            // neuer Schlüssel
            var schlüsselDto = schlüsselId == 0 ? new VerteilungsschlüsselDto { Type = type, Schlüsselwerte = new SchlüsselwertDto[0] } : Mapper.Map<VerteilungsschlüsselDto>(GetVerteilungsschlüssel(schlüsselId, type) ?? throw new EntityNotFoundException(GetType(type), schlüsselId));

            // Verteilungsschlüssel and Dto are both set to the same schlüsselDto, and IsWritable
            // is then set to true through Dto.
            var editorDto = new VerteilungsschlüsselEditorDto { Verteilungsschlüssel = schlüsselDto, Dto = schlüsselDto };
            editorDto.Dto.IsWritable = true;
            // Metadata comes from Kostenstellenschlüssel only for that type. Every other type uses
            // Kostenträgerschlüssel here, before the switch below rejects types it does not know.
            editorDto.SetMetadata<VerteilungsschlüsselEditorDto, VerteilungsschlüsselDto>(type == VerteilungsschlüsselType.Kostenstellenschlüssel ? typeof(Kostenstellenschlüssel) : typeof(Kostenträgerschlüssel));
            switch (type)
            {
                case VerteilungsschlüsselType.Kostenstellenschlüssel:
                    editorDto.Ziele = businessBaseObjectManager.GetKostenstelleList(null, true).ToArray();
                    break;

                case VerteilungsschlüsselType.Kostenträgerschlüssel:
                    editorDto.Ziele = businessBaseObjectManager.GetKostenträgerList(null, true).ToArray();
                    break;

                default:
                    throw new ArgumentOutOfRangeException("type", string.Format("Für den Typ '{0}' kann kein EditorDto erstellt werden.", type));
            }

            return editorDto;
        }

        /// <summary>
        /// The distribution keys of the basis, each with the allocations of the basis that use it.
        /// </summary>
        [RequiredFunction(new uint[] { FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Umlagen })]
        public VerteilungsschlüsselPreviewListDto GetVerteilungsschlüssel(BasisDto basis)
        {
            // Besides the attribute on the method, this explicitly runs the
            // RequiredFunctionAttribute entry check for the Umlagen function at the start of the
            // body.
            new RequiredFunctionAttribute(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.Umlagen).OnMethodEntry();
            var kStKStUmlagen = GetMappedListById<KStKStUmlage, UmlagePreviewDto>(basis).ToArray();
            // Both the KStKTr and the KTrKTr allocations use cost-object keys, so they are merged
            // into one list. That list is later matched against the Kostenträgerschlüssel entries.
            var kTrUmlagen = GetMappedListById<KStKTrUmlage, UmlagePreviewDto>(basis).ToArray().OfType<Umlage>()
                .Concat(GetMappedListById<KTrKTrUmlage, UmlagePreviewDto>(basis).ToArray()).ToArray();
            // The writability function is fetched once and reused by ToDto for every key.
            var getIsWritableFunc = dataRepository.GetIsWritableFunc<Telrovik.DataModels.Controlling.Umlage.Verteilungsschlüssel>();

            // Maps a key to its preview, attaches the previews of the given allocations and sets
            // IsWritable for that key.
            VerteilungsschlüsselPreviewDto ToDto(Telrovik.DataModels.Controlling.Umlage.Verteilungsschlüssel schlüssel, IEnumerable<Umlage> umlagen)
            {
                var dto = Mapper.Map<VerteilungsschlüsselPreviewDto>(schlüssel);
                dto.Umlagen = GetUmlagePreviewDtos(umlagen);
                dto.IsWritable = getIsWritableFunc(schlüssel);
                return dto;
            }

            // Filters each repository by the basis type and year and materialises the result with
            // ToArray, so the Select using ToDto and the in-memory allocation arrays runs in
            // memory. For example, a cost-centre key with Id 5 receives every KStKSt allocation
            // whose VerteilungsschlüsselId is 5, and a key that no allocation uses gets an empty
            // list. Cost-centre keys come before cost-object keys in the result.
            var schlüssel = kostenstellenschlüsselRepository.All()
                .Where(k => (BasisDto.BasisType)k.BasisType == basis.Type && k.BasisYear == basis.Year).ToArray()
                .Select(k => ToDto(k, kStKStUmlagen.Where(u => u.VerteilungsschlüsselId == k.Id)))
                .Concat(kostenträgerschlüsselRepository.All()
                    .Where(k => (BasisDto.BasisType)k.BasisType == basis.Type && k.BasisYear == basis.Year).ToArray()
                    .Select(k => ToDto(k, kTrUmlagen.Where(u => ((IHasVerteilungsschlüssel<Kostenträgerschlüssel>)u).VerteilungsschlüsselId == k.Id))));

            // The concatenated query runs only here, when ToArray builds the Objects array.
            var result = new VerteilungsschlüsselPreviewListDto { Objects = schlüssel.ToArray() };
            result.SetMetadata<Telrovik.DataModels.Controlling.Umlage.Verteilungsschlüssel>();
            return result;
        }

        /// <summary>
        /// Gibt einen Verteilungsschlüssel abhängig der Verteilungsschlüsselart zurück.
        /// </summary>
        private Telrovik.DataModels.Controlling.Umlage.Verteilungsschlüssel GetVerteilungsschlüssel(int schlüsselId, VerteilungsschlüsselType type)
        {
            // Loads one key of the given kind by id together with the references that
            // IncludeReferences adds for VerteilungsschlüsselDto. It returns null for an unknown
            // kind or a missing id, and SingleOrDefault throws if the id matches more than one
            // row.
            switch (type)
            {
                case VerteilungsschlüsselType.Kostenstellenschlüssel:
                    return
                        kostenstellenschlüsselRepository.All()
                            .WithId(schlüsselId)
                            .IncludeReferences<Kostenstellenschlüssel, VerteilungsschlüsselDto>()
                            .SingleOrDefault();
                case VerteilungsschlüsselType.Kostenträgerschlüssel:
                    return
                        kostenträgerschlüsselRepository.All()
                            .WithId(schlüsselId)
                            .IncludeReferences<Kostenträgerschlüssel, VerteilungsschlüsselDto>()
                            .SingleOrDefault();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps the key kind to its entity type for EntityNotFoundException. Any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static Type GetType(VerteilungsschlüsselType type)
        {
            switch (type)
            {
                case VerteilungsschlüsselType.Kostenstellenschlüssel:
                    return typeof(Kostenstellenschlüssel);
                case VerteilungsschlüsselType.Kostenträgerschlüssel:
                    return typeof(Kostenträgerschlüssel);

                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        #endregion Verteilungsschlüssel
    }
}
