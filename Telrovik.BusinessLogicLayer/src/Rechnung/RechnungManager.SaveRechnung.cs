/*
 * Saves an edited invoice DTO onto its stored entity. It loads the entity with its splits, rejects
 * the edit on a range of guard checks, validates the IBAN and the DTO, maps the DTO onto the
 * entity, and then starts or advances the workflow before persisting. After the save it records
 * responsibility-change notifications and calls SetData. rechnungDtoFromDb holds the state before
 * the edit and is compared against at several later steps.
 * GetAreRequiredForWorkflowPropertiesSetFunc compiles a predicate over properties marked
 * RequiredForWorkflow. CheckDeletedAufteilungAlreadyGeprüft blocks the removal of splits that
 * already have a check result.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Rechnung.Exceptions;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Helpers;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;
using Telrovik.DataModels;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Staff;
using Telrovik.Repository;
using Telrovik.Shared;
using Telrovik.Utils;
using FastMember;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
	public partial class RechnungManager : ObjectManager<RechnungManager>, IDisposable
	{
		[RequiredFunction(new uint[] { FunctionConstants.Rechnungseingang })]
		public int SaveRechnung(RechnungDto dto)
		{
			// Loads the invoice without deleted rows, with the references needed to map it to
			// RechnungDto and to map its splits, and throws if no invoice has this id.
			var rechnung = rechnungRepository.All(Repository.DeletedScope.Exclude)
				.IncludeReferences<DataModels.Rechnung.Rechnung, RechnungDto>()
				.IncludeCollectionReferences<DataModels.Rechnung.Rechnung, DataModels.Rechnung.Aufteilung, AufteilungDto>(r => r.Aufteilungen)
				.WithId(dto.Id)
				.SingleOrDefault() ?? throw new EntityNotFoundException(typeof(DataModels.Rechnung.Rechnung), dto.Id);
			// These guards run on the entity before anything from the DTO is mapped onto it.
			CheckCanSaveRechnung(rechnung);
			CheckConcurrentModification(rechnung, dto);
			CheckDeletedAufteilungAlreadyGeprüft(rechnung, dto);

			// The snapshot must be taken here, because the mapping further down overwrites the
			// tracked entity in place and the old values would be lost.
			var rechnungDtoFromDb = Mapper.Map<RechnungDto>(rechnung);

			// Asks which properties are read-only given the past checks and rejects the save if
			// the DTO differs from the stored state in any of them.
			var changedPropertiesOnReadOnlyAfterRueckweisung = RechnungPropertyChangeDetector.GetChangedProperties(rechnungDtoFromDb, dto, GetReadOnlyProperties(rechnung.PastPrüfungen, rechnung.Id));
			if (changedPropertiesOnReadOnlyAfterRueckweisung.Any())
			{
				throw new Exceptions.FieldsReadOnlyException(changedPropertiesOnReadOnlyAfterRueckweisung);
			}

			if (rechnung.Prüfung is Aufteilungsprüfung aufteilungsprüfung)
			{
				// The split read-only names carry an "Aufteilungen." prefix, which is cut off for
				// comparison at split level, so "Aufteilungen.Betrag" becomes "Betrag".
				var aufteilungPropertiesToCheck = aufteilungReadOnlyProperties.Select(p => p.Substring("Aufteilungen.".Length));
				// Collects the ids of splits that already have a current result for the invoice's
				// current split check.
				var geprüfteAufteilungenIds = ergebnisRepository.GetCurrentErgebnisse(rechnung.Id).OfType<Aufteilungsprüfungsergebnis>()
					.Where(e => e.AufteilungsprüfungId == rechnung.Prüfung.Id)
					.Select(e => e.AufteilungId).ToArray();
				// Only existing splits (Id > 0) have a stored counterpart to compare with. Single
				// throws if the DTO carries an id that the stored invoice does not have.
				var all = (dto.Aufteilungen ?? [])
					.Where(a => a.Id > 0)
					.Select(a => new {Old = rechnungDtoFromDb.Aufteilungen.Single(b => b.Id == a.Id), New = a, Entity = rechnung.Aufteilungen.Single(b => b.Id == a.Id)});
				foreach (var x in all)
				{
					var changedProps = RechnungPropertyChangeDetector.GetChangedProperties(x.Old, x.New, aufteilungPropertiesToCheck).ToArray();
					// A changed split is rejected only if it was already checked in the current
					// step.
					if (changedProps.Any() && geprüfteAufteilungenIds.Contains(x.Entity.Id))
					{
						throw new FieldsReadOnlyException($"Die folgenden Felder einer Aufteilung können nicht geändert werden, da die Aufteilung bereits geprüft wurde: {string.Join(", ", changedProps)}", changedProps);
					}
				}
			}

			// Check if user is allowed to start the Rechnung
			var person = PersonProvider.CurrentPerson;
			var canStartRechnung = person.SatisfiesFunction(Functions.RechnungseingangFunctions.AlleRechnungenAnzeigenFunctions.RechnungenStarten);
			// A user without start permission, on an invoice with no responsible person, may save
			// only while the workflow has not started and only if they are responsible for at
			// least one current split.
			if (rechnung.Verantwortlicher == null && !canStartRechnung
				&& (rechnung.WorkflowStart != null || !rechnung.CurrentAufteilungen.Any(e => e.VerantwortlicherId == person.Id)))
			{
				throw new TelrovikSecurityException("Sie besitzen keine Berechtigung, die Rechnung zu starten.", rechnung);
			}

			// prepare IBAN
			if (!string.IsNullOrWhiteSpace(dto.IBAN))
			{
				// The IBAN is normalized before the checksum test, and the normalized form is what
				// gets saved.
				dto.IBAN = dto.IBAN.CleanupIban();
				if (!dto.IBAN.CheckIban())
				{
					throw new DtoValidationException(nameof(dto.IBAN), "Die angegebene IBAN ist ungültig.");
				}
			}

			dto.ExpectValid();

			try
			{
				rechnung = Mapper.Map<RechnungDto, DataModels.Rechnung.Rechnung>(dto, rechnung);
			}
			catch (AutoMapperMappingException ex)
			{
				// Unwraps one level of nesting so the reported member name and message come from
				// the inner mapping failure.
				if (ex.InnerException is AutoMapperMappingException inner)
				{
					ex = inner;
				}
				throw new DtoValidationException(ex.MemberMap.DestinationName, ex.InnerException.Message);
			}

			ValidateAufteilungen(rechnung, rechnungDtoFromDb);

			if (!workflowNavigator.ValidatePath(rechnung))
			{
				throw new PathMismatchException();
			}

			// Set workflow data
			if (rechnung.PrüfungId == null)
			{
				// The workflow starts only when the required properties are set and the split
				// amounts sum exactly to the invoice amount. For example, splits of 60 and 40 on a
				// Betrag of 100 start it, while 60 and 39 leave it unstarted without an error.
				if (areRequiredForWorkflowPropertiesSetFunc(rechnung) &&
				    rechnung.CurrentAufteilungen.Sum(a => a.Betrag) == rechnung.Betrag)
				{
					if (workflowNavigator.GetNextPrüfungsbeziehung(rechnung) is Startbeziehung nextRule)
					{
						rechnung.PrüfungId = nextRule.TargetId;
						rechnung.WorkflowStart = DateTime.Now;
					}
					else
					{
						throw new NotSupportedException("Es konnte keine Startbeziehung für die Rechnung bestimmt werden.");
					}
				}
			}
			else if (rechnung.CurrentAufteilungen.Any() && rechnung.Prüfung is Aufteilungsprüfung prüfung)
			{
				// When the invoice is already in a split check, this may move it to the next
				// check.
				SetNextPrüfungIfAllAufteilungenRichtigGeprüft(rechnung, prüfung);
			}

			try
			{
				rechnungRepository.Save(rechnung);
			}
			catch (DbEntityValidationException ex)
			{
				// Entity Framework validation errors are converted into the DTO validation
				// exception.
				throw new DtoValidationException(ex);
			}

			// Verantwortliche notifications
			if (rechnung.VerantwortlicherId != rechnungDtoFromDb.Verantwortlicher?.Id)
			{
				notificationManager.AddEventResponsibility(rechnung.Id, person.Id);
			}
			foreach (var aufteilung in rechnung.CurrentAufteilungen)
			{
				// New splits have no snapshot counterpart, so the comparison value is null and any
				// responsible person set on them produces a notification.
				if (aufteilung.VerantwortlicherId !=
				    rechnungDtoFromDb.Aufteilungen.FirstOrDefault(a => a.Id == aufteilung.Id)?.Verantwortlicher?.Id)
				{
					notificationManager.AddEventResponsibility(rechnung.Id, person.Id, aufteilung.Id);
				}
			}

			if (rechnung.AnFiBuÜbermittelt || rechnung.PrüfungId != null)
			{
				// SetData is not awaited, so the method returns without waiting for it.
				SetData(rechnung).ConfigureAwait(false);
			}

			return rechnung.Id;
		}

		/// <summary>
		/// Builds one expression that calls each marked Rechnung property's attribute
		/// IsValidWhenInWorkflow with the boxed value and the invoice, ANDs these calls, and adds
		/// an All over CurrentAufteilungen that applies the same test to marked Aufteilung
		/// properties. Aggregate has no seed, so it throws if either type has no marked property.
		/// </summary>
		private static Func<DataModels.Rechnung.Rechnung, bool> GetAreRequiredForWorkflowPropertiesSetFunc()
		{
			var isValidMethod = typeof(RequiredForWorkflowAttribute).GetMethod(nameof(RequiredForWorkflowAttribute.IsValidWhenInWorkflow));
			var enumerableAllMethod = AssemblyUtils.GetGenericMethod(() => Enumerable.All<bool>(default(IEnumerable<bool>), default(Func<bool, bool>)), typeof(bool));
			var rechnungParam = Expression.Parameter(typeof(DataModels.Rechnung.Rechnung));
			var rechnungBody = typeof(DataModels.Rechnung.Rechnung).GetProperties()
				.Where(p => Attribute.IsDefined(p, typeof(RequiredForWorkflowAttribute)))
				.Select(p => (Expression) Expression.Call(Expression.Constant(p.GetCustomAttribute<RequiredForWorkflowAttribute>()),
					isValidMethod, Expression.Convert(Expression.Property(rechnungParam, p), typeof(object)), rechnungParam))
				.Aggregate(Expression.AndAlso);
			var aufteilungParam = Expression.Parameter(typeof(DataModels.Rechnung.Aufteilung));
			var aufteilungBody = typeof(DataModels.Rechnung.Aufteilung).GetProperties()
				.Where(p => Attribute.IsDefined(p, typeof(RequiredForWorkflowAttribute)))
				.Select(p => (Expression) Expression.Call(Expression.Constant(p.GetCustomAttribute<RequiredForWorkflowAttribute>()),
					isValidMethod, Expression.Convert(Expression.Property(aufteilungParam, p), typeof(object)), rechnungParam))
				.Aggregate(Expression.AndAlso);
			var allCall = Expression.Call(enumerableAllMethod.MakeGenericMethod(typeof(DataModels.Rechnung.Aufteilung)),
				Expression.Property(rechnungParam, nameof(DataModels.Rechnung.Rechnung.CurrentAufteilungen)),
				Expression.Lambda(aufteilungBody, aufteilungParam));
			return Expression.Lambda<Func<DataModels.Rechnung.Rechnung, bool>>(Expression.AndAlso(rechnungBody, allCall), rechnungParam).Compile();
		}

		private void CheckDeletedAufteilungAlreadyGeprüft(DataModels.Rechnung.Rechnung rechnung, RechnungDto rechnungDto)
		{
			// If the DTO has no splits at all, every current split counts as deleted.
			var newAufteilungenIds = rechnungDto.Aufteilungen?.Select(a => a.Id).ToArray() ?? [];
			var deletedAufteilungenIds = rechnung.CurrentAufteilungen.Where(a => !newAufteilungenIds.Contains(a.Id)).Select(a => a.Id).ToArray();
			if (ergebnisRepository.GetCurrentErgebnisse(rechnungDto.Id).OfType<Aufteilungsprüfungsergebnis>()
				.Any(e => deletedAufteilungenIds.Contains(e.AufteilungId)))
			{
				throw new InvalidOperationException("Bereits geprüfte Aufteilungen können nicht gelöscht werden.");
			}
		}
	}
}
