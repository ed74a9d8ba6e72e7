/*
 * Reads and writes system-wide settings kept in two settings stores, Settings and
 * ReportingSettings, and exposes them together as one SystemSettingsDto. GetSettings copies the
 * stored values into the DTO, turns stored Kostenart and Kostenstelle ids into list DTOs through
 * the two repositories, and sorts the capacity bases. SaveSettings requires the administration
 * function and runs Validate before writing anything, so a ValidationException stops the save with
 * nothing stored. The offered import type names come from the parser infos of
 * IstbuchungImportManager.
 */
using Telrovik.BusinessLogicLayer.Buchungen.Import;
using Telrovik.BusinessLogicLayer.Mapper;
using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.DataModels;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Staff;
using Telrovik.Repository;
using Telrovik.Reporting;
using Telrovik.ReportingDataSource;
using Telrovik.Utils.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using Telrovik.Shared;


namespace Telrovik.BusinessLogicLayer.SystemSettings
{
	public class SettingsManager : Manager<SettingsManager>
	{
		private readonly PermissiveRepository<Kostenart> kostenartRepository;
		private readonly PermissiveRepository<Kostenstelle> kostenstelleRepository;

		/// <summary>
		/// The repositories resolve stored ids into DTOs in GetSettings and check that the
		/// Anfangsbestand-Kostenstelle exists in Validate.
		/// </summary>
		public SettingsManager(PermissiveRepository<Kostenart> kostenartRepository, PermissiveRepository<Kostenstelle> kostenstelleRepository)
		{
			this.kostenartRepository = kostenartRepository;
			this.kostenstelleRepository = kostenstelleRepository;
		}

		public SystemSettingsDto GetSettings()
		{
			// Only Settings is held in a local; the two ReportingSettings values are read straight
			// from their provider.
			var settings = SettingsProvider<Settings>.Default;

			// The id lookups use FirstOrDefault, so a stored id that matches no row gives a null
			// DTO property. Bases with a quarter become QuartalBasisDto. They are sorted by type
			// descending, then by year, then by quarter, where a plain BasisDto sorts as null
			// before any quarter: (Ist, 2023, Q2) follows (Ist, 2023, no quarter). A null stored
			// list yields an empty array.
			return new SystemSettingsDto
			{
				Kammername = SettingsProvider<ReportingSettings>.Default.Kammername,
				InformationalName = SettingsProvider<ReportingSettings>.Default.InformationalName,
				SystemYear = settings.SystemYear,
				WorkDaysPerYear = settings.WorkDaysPerYear,
				WorkHoursPerDay = settings.WorkHoursPerDay,
				ImportType = settings.ImportType,
				ImportTypes = GetListOfImportTypeNames(),
				AllowImportbuchungFullEdit = settings.AllowImportbuchungFullEdit,
				HauptgeschäftsführerName = settings.Hauptgeschäftsführer.Item1,
				HauptgeschäftsführerGeschlecht = settings.Hauptgeschäftsführer.Item2 is { } geschlecht ? ((BusinessObjects.Staff.Sex?)geschlecht) : null,
				PräsidentName = settings.Präsident.Item1,
				PräsidentGeschlecht = settings.Präsident.Item2 is { } geschlecht2 ? ((BusinessObjects.Staff.Sex?)geschlecht2) : null,
				PersonalkapazitätenIstQuartal = settings.PersonalkapazitätenIstQuartal,
				PersonalkapazitätenKStKTrProj = settings.PersonalkapazitätenKStKTrProj,
				JahresergebnisKostenart = kostenartRepository.All().WithId(settings.Jahresergebnis.Item1).ToList<KostenartListDto>().FirstOrDefault(),
				JahresergebnisKostenstelle = kostenstelleRepository.All().WithId(settings.Jahresergebnis.Item2).ToList<KostenstelleListDto>().FirstOrDefault(),
				AnfangsbestandKostenstelle = kostenstelleRepository.All().WithId(settings.AnfangsbestandKostenstelleId).ToList<KostenstelleListDto>().FirstOrDefault(),
				DefaultBuchungPriorität = settings.DefaultBuchungPriorität,
				PersonalkapazitätenBases = settings.PersonalkapazitätenBases?
				.Select(e => e.Quartal == null ? new BasisDto((BasisDto.BasisType)e.Basis, e.Jahr) : new QuartalBasisDto((BasisDto.BasisType)e.Basis, e.Jahr, e.Quartal.Value))
				.OrderByDescending(e => e.Type).ThenBy(e => e.Year).ThenBy(e => (e as QuartalBasisDto)?.Quartal)
				.ToArray() ?? [],
			};
		}

		/// <summary>
		/// The attribute marks this method as needing the Administration function.
		/// </summary>
		[RequiredFunction(FunctionConstants.Administration)]
		public void SaveSettings(SystemSettingsDto settings)
		{
			// Validation comes first, so a rejected DTO changes no stored value.
			Validate(settings);

			SettingsProvider<Settings>.Default.SystemYear = settings.SystemYear;
			SettingsProvider<Settings>.Default.PersonalkapazitätenIstQuartal = settings.PersonalkapazitätenIstQuartal;
			SettingsProvider<Settings>.Default.WorkDaysPerYear = settings.WorkDaysPerYear;
			SettingsProvider<Settings>.Default.WorkHoursPerDay = settings.WorkHoursPerDay;
			SettingsProvider<Settings>.Default.ImportType = settings.ImportType;
			SettingsProvider<Settings>.Default.AllowImportbuchungFullEdit = settings.AllowImportbuchungFullEdit;
			// Each person is stored as a (name, gender) tuple, and a missing gender stays null
			// after the cast.
			SettingsProvider<Settings>.Default.Hauptgeschäftsführer = (settings.HauptgeschäftsführerName, settings.HauptgeschäftsführerGeschlecht is { } geschlecht ? (Sex?)geschlecht : null);
			SettingsProvider<Settings>.Default.Präsident = (settings.PräsidentName, settings.PräsidentGeschlecht is { } geschlecht2 ? (Sex?)geschlecht2 : null);
			SettingsProvider<Settings>.Default.PersonalkapazitätenKStKTrProj = settings.PersonalkapazitätenKStKTrProj;
			// Only the ids of the chosen DTOs are stored, and a null selection stores a null id.
			SettingsProvider<Settings>.Default.Jahresergebnis = (settings.JahresergebnisKostenart?.Id, settings.JahresergebnisKostenstelle?.Id);
			SettingsProvider<Settings>.Default.AnfangsbestandKostenstelleId = settings.AnfangsbestandKostenstelle?.Id;
			SettingsProvider<Settings>.Default.DefaultBuchungPriorität = settings.DefaultBuchungPriorität;
			// Each basis is flattened to (type, year, quarter), and the quarter is null for
			// anything that is not a QuartalBasisDto.
			SettingsProvider<Settings>.Default.PersonalkapazitätenBases = settings.PersonalkapazitätenBases.Select(e => ((BasisType)e.Type, e.Year, (byte?)(e as QuartalBasisDto)?.Quartal)).ToList();
			// Settings is saved before ReportingSettings. If the second save throws, the first is
			// already saved.
			SettingsProvider<Settings>.Save();

			SettingsProvider<ReportingSettings>.Default.Kammername = settings.Kammername;
			SettingsProvider<ReportingSettings>.Default.InformationalName = settings.InformationalName;
			SettingsProvider<ReportingSettings>.Save();
		}

		public IEnumerable<string> GetListOfImportTypeNames()
		{
			// These names fill SystemSettingsDto.ImportTypes in GetSettings.
			return IstbuchungImportManager.GetImportParserInfos().Select(e => e.Name);
		}

		private void Validate(SystemSettingsDto settings)
		{
			// The IsDeleted flags are read from the DTOs as passed in, not reloaded from the
			// repositories.
			if (settings.JahresergebnisKostenart?.IsDeleted == true)
				throw new ValidationException("Die Einstellungen dürfen keine gelöschte Kostenarten enthalten");
			if (settings.JahresergebnisKostenstelle?.IsDeleted == true)
				throw new ValidationException("Die Einstellungen dürfen keine gelöschte Kostenstellen enthalten");
			if (settings.AnfangsbestandKostenstelle is { } anfKostenstelle)
			{
				if (anfKostenstelle.IsDeleted)
					throw new ValidationException("Die gewählte Anfangsbestand-Kostenstelle darf nicht gelöscht sein");
				// Only the Anfangsbestand-Kostenstelle is checked against the repository.
				// SingleOrDefault throws if more than one row has this id.
				if (kostenstelleRepository.All().SingleOrDefault(e => e.Id == settings.AnfangsbestandKostenstelle.Id) is null)
					throw new ValidationException("Die gewählte Anfangsbestand-Kostenstelle existiert nicht");
			}

			// Reflection runs every ValidationAttribute on every public property of the DTO. The
			// first failing attribute throws, so this never ends in false.
			var fullSettingsValid = settings.GetType().GetProperties()
				.Select(p => (Property: p, Attributes: p.GetCustomAttributes<ValidationAttribute>()))
				.All(a => a.Attributes.All(attribute =>
				{
					var value = a.Property.GetValue(settings);
					// MemberName is set to the property name, so the error message can name the
					// field that failed.
					var isValidResult = attribute.GetValidationResult(value, new ValidationContext(settings) { MemberName = a.Property.Name });
					if (isValidResult != ValidationResult.Success)
						throw new ValidationException(isValidResult, attribute, value);

					return true;
				}));

			// A quarter may only be given on a basis of type Ist. Any other type with a quarter is
			// rejected.
			if (settings.PersonalkapazitätenBases.OfType<QuartalBasisDto>().Any(e => e.Type != BasisDto.BasisType.Ist))
				throw new ValidationException("Ein Quartal darf nur für Ist-Typen angegeben werden");
		}
	}
}
