using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Repository;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Buchungen.Import
{
    /// <summary>
    /// The import list of one kind of booking: imported bookings wait here, with their base
    /// objects looked up by the numbers read from the file and their errors, until they are
    /// written into the bookings or discarded.
    /// </summary>
    [RequiredModule(LicenseModule.Controlling)]
    public abstract class ImportManager<TManager, TImportbuchungDto, TBuchung> : Manager<TManager>, IImportManager
        where TManager : ImportManager<TManager, TImportbuchungDto, TBuchung>
        where TImportbuchungDto : ImportbuchungDto
        where TBuchung : Buchung
    {
        /// <summary>
        /// Quelle of the bookings written by an import.
        /// </summary>
        private const string ImportQuelle = "Import";

        private readonly List<TImportbuchungDto> importbuchungen = new List<TImportbuchungDto>();
        private readonly PermissiveRepository<TBuchung> buchungRepository = new PermissiveRepository<TBuchung>();
        private int lastId;

        /// <summary>
        /// Reading of an import file in the background.
        /// </summary>
        protected Task ParserTask { get; set; }

        protected Task WriteTask { get; private set; }

        /// <summary>
        /// False also when the last file could not be read.
        /// </summary>
        public bool AreAllImportbuchungenValid
        {
            get
            {
                lock (importbuchungen)
                    return ParserTask?.IsFaulted != true && importbuchungen.All(b => b.ValidationErrors?.Any() != true);
            }
        }

        /// <summary>
        /// True while bookings wait in the list or are read or written.
        /// </summary>
        public bool IsImportActive
        {
            get
            {
                lock (importbuchungen)
                    return importbuchungen.Count > 0 || IsActive(ParserTask, 0) || IsActive(WriteTask, 0);
            }
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.BuchungsImport)]
        public ImportbuchungListDto GetList(bool showErrorsOnly)
        {
            var listDto = new ImportbuchungListDto
            {
                LastImportDate = GetLastImportDate(),
                IsActive = IsActive(ParserTask, 0) || IsActive(WriteTask, 0)
            };
            lock (importbuchungen)
                listDto.List = importbuchungen.Where(b => !showErrorsOnly || b.ValidationErrors?.Any() == true).Cast<MinimalDto>().ToList();
            return listDto;
        }

        /// <summary>
        /// Saves a corrected booking of the list; base objects it names take the place of the
        /// numbers from the file.
        /// </summary>
        [RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.BuchungsImport)]
        public int Save(ImportbuchungDto dto)
        {
            var importbuchung = (TImportbuchungDto)dto;
            Resolve(new[] { importbuchung });
            lock (importbuchungen)
            {
                var index = importbuchungen.FindIndex(b => b.Id == importbuchung.Id);
                if (index < 0)
                    throw new EntityNotFoundException(typeof(TImportbuchungDto), importbuchung.Id);
                importbuchungen[index] = importbuchung;
            }

            return importbuchung.Id;
        }

        /// <summary>
        /// Adds imported bookings to the list after the import rules have been applied to them.
        /// </summary>
        [RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.BuchungsImport)]
        public void Add(IEnumerable<ImportbuchungDto> importbuchungen)
        {
            var buchungen = importbuchungen.Cast<TImportbuchungDto>().Where(ApplyRules).ToArray();
            Resolve(buchungen);
            lock (this.importbuchungen)
            {
                foreach (var buchung in buchungen)
                    buchung.Id = ++lastId;
                this.importbuchungen.AddRange(buchungen);
            }
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.BuchungsImport)]
        public void Delete(IEnumerable<int> ids)
        {
            var idSet = new HashSet<int>(ids);
            lock (importbuchungen)
                importbuchungen.RemoveAll(b => idSet.Contains(b.Id));
        }

        [RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.BuchungsImport)]
        public void ClearImportList()
        {
            lock (importbuchungen)
                importbuchungen.Clear();
        }

        /// <summary>
        /// Writes the list into the bookings in the background; the written bookings leave the list.
        /// </summary>
        [RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.BuchungsImport)]
        public Task WriteImportAsync()
        {
            return WriteTask = RunInBackground(WriteImport);
        }

        /// <summary>
        /// Time of the last written import.
        /// </summary>
        public DateTime? GetLastImportDate()
        {
            return buchungRepository.All().Where(b => b.Quelle == ImportQuelle).Max(b => (DateTime?)b.CreatedAt);
        }

        /// <summary>
        /// True while the task still runs after waiting up to timeout seconds for it.
        /// </summary>
        protected static bool IsActive(Task task, int timeout)
        {
            return task != null && !((IAsyncResult)task).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(timeout));
        }

        /// <summary>
        /// The database context of the pool thread is dropped afterwards.
        /// </summary>
        protected static Task RunInBackground(Action action)
        {
            return Task.Run(() =>
            {
                try
                {
                    action();
                }
                finally
                {
                    RepositoryHelper.DisposeCurrentContext();
                }
            });
        }

        private void WriteImport()
        {
            TImportbuchungDto[] buchungen;
            lock (importbuchungen)
                buchungen = importbuchungen.ToArray();
            if (buchungen.Any(b => b.ValidationErrors?.Any() == true))
                throw new InvalidOperationException("Die Importliste enthält fehlerhafte Buchungen.");

            // The tags are named in the import; the mapping finds them in this lookup.
            var tags = new PermissiveRepository<Tag>().All().Where(t => (t.Scope & TagScope.Buchung) == TagScope.Buchung).ToDictionary(t => t.Name);
            var entities = buchungen.Select(b =>
            {
                var buchung = Mapper.Map<TBuchung>(b, o => o.Items["allTags"] = tags);
                buchung.Quelle = ImportQuelle;
                return buchung;
            }).ToArray();
            buchungRepository.Save(entities);

            lock (importbuchungen)
                importbuchungen.RemoveAll(b => buchungen.Contains(b));
        }

        /// <summary>
        /// Applies the actions of the matching import rules; false when a rule ignores the booking.
        /// </summary>
        private static bool ApplyRules(ImportbuchungDto buchung)
        {
            foreach (var action in ImportRuleManager.Instance.GetMatchingImportRuleActions(buchung))
            {
                switch (action.ActionType)
                {
                    case ImportActionType.IgnoreBuchung:
                        return false;
                    case ImportActionType.AddTag:
                        buchung.Tags = (buchung.Tags ?? Enumerable.Empty<string>()).Append(Convert.ToString(action.Value, CultureInfo.InvariantCulture)).ToArray();
                        break;
                    default:
                        var property = buchung.GetType().GetProperty(action.PropertyName);
                        var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                        property.SetValue(buchung, action.Value == null || type.IsInstanceOfType(action.Value) ? action.Value : Convert.ChangeType(action.Value, type, CultureInfo.InvariantCulture));
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Looks up the base objects not yet set by the numbers from the file and checks the
        /// bookings.
        /// </summary>
        private static void Resolve(IReadOnlyCollection<TImportbuchungDto> buchungen)
        {
            var kostenarten = GetByNummer<Kostenart, KostenartListDto>();
            var kostenstellen = GetByNummer<Kostenstelle, KostenstelleListDto>();
            var kostenträger = GetByNummer<Kostenträger, KostenträgerListDto>();
            var projekte = GetByNummer<Projekt, ProjektListDto>();

            foreach (var buchung in buchungen)
            {
                var errors = buchung.GetValidationErrors().ToList();
                // The list can be corrected by the user before it is written.
                buchung.IsWritable = true;
                buchung.Tags = buchung.Tags ?? Enumerable.Empty<string>();
                buchung.Kostenart = buchung.Kostenart ?? Find(kostenarten, buchung.ImportKArtNr, true, "Die Kostenart", nameof(buchung.Kostenart), errors);
                buchung.Kostenstelle = buchung.Kostenstelle ?? Find(kostenstellen, buchung.ImportKStNr, true, "Die Kostenstelle", nameof(buchung.Kostenstelle), errors);
                buchung.Kostenträger = buchung.Kostenträger ?? Find(kostenträger, buchung.ImportKTrNr, false, "Der Kostenträger", nameof(buchung.Kostenträger), errors);
                buchung.Projekt = buchung.Projekt ?? Find(projekte, buchung.ImportProjektNr, false, "Das Projekt", nameof(buchung.Projekt), errors);
                buchung.ValidationErrors = errors;
            }
        }

        private static Dictionary<string, TDto> GetByNummer<TEntity, TDto>() where TEntity : EntityBase where TDto : BusinessBaseObjectListDto
        {
            return new PermissiveRepository<TEntity>().All().ToList<TDto>().AsEnumerable()
                .Where(o => o.Nummer != null).GroupBy(o => o.Nummer).ToDictionary(g => g.Key, g => g.First());
        }

        /// <summary>
        /// A number that is not found is an error; no number at all only where the object is
        /// required.
        /// </summary>
        private static TDto Find<TDto>(Dictionary<string, TDto> byNummer, string nummer, bool required, string name, string propertyName, List<ValidationError> errors) where TDto : class
        {
            if (string.IsNullOrWhiteSpace(nummer))
            {
                if (required)
                    errors.Add(new ValidationError(propertyName, $"{name} fehlt."));
                return null;
            }

            if (byNummer.TryGetValue(nummer.Trim(), out var result))
                return result;
            errors.Add(new ValidationError(propertyName, $"{name} \"{nummer}\" wurde nicht gefunden."));
            return null;
        }
    }
}
