using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Telrovik.BusinessLogicLayer.Buchungen;
using Telrovik.BusinessLogicLayer.Buchungen.Import;
using Telrovik.BusinessLogicLayer.License;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessObjects.Import;
using Telrovik.DataModels.Controlling.Bilanz;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Repository;
using Telrovik.ServiceLayer;
using Telrovik.Shared;
using Xunit;

namespace Telrovik.Tests
{
	/// <summary>
	/// Rules of the booking import and of the reversal of planned bookings, with no database; and the sums
	/// through the server, which CoreContextTests runs on its database.
	/// </summary>
	public class BuchungenTests
	{
		[Fact]
		public void DefaultImportRule_MatchesOnlyBookingsWithoutKostenstelle()
		{
			var rule = new ImportbuchungSettings().Rules.ToImportRules().Single();

			Assert.True(RuleMatcher.Matches(rule, new IstImportbuchungDto { ImportKStNr = null }));
			Assert.True(RuleMatcher.Matches(rule, new IstImportbuchungDto { ImportKStNr = "" }));
			Assert.False(RuleMatcher.Matches(rule, new IstImportbuchungDto { ImportKStNr = "4711" }));
			var action = rule.Actions.Single();
			Assert.Equal("ImportKStNr", action.PropertyName);
			Assert.Equal("8888", action.Value);
		}

		[Fact]
		public void ImportRule_MatchesOnlyWhenAllConditionsHold()
		{
			var rule = new ImportRule
			{
				Name = "Große Rechnungen auf 1000 oder 2000",
				Conditions = new ObservableCollection<ImportRuleCondition>
				{
					new ImportRuleCondition { PropertyName = "Betrag", Operator = ConditionOperator.GreaterThan, Value = "100" },
					new ImportRuleCondition { PropertyName = "ImportKArtNr", Operator = ConditionOperator.In, ValueList = new List<object> { "1000", "2000" } },
				},
			};

			Assert.True(RuleMatcher.Matches(rule, new IstImportbuchungDto { Betrag = 150m, ImportKArtNr = "2000" }));
			Assert.False(RuleMatcher.Matches(rule, new IstImportbuchungDto { Betrag = 100m, ImportKArtNr = "2000" }));
			Assert.False(RuleMatcher.Matches(rule, new IstImportbuchungDto { Betrag = 150m, ImportKArtNr = "3000" }));
			Assert.False(RuleMatcher.Matches(rule, new IstImportbuchungDto { Betrag = 150m, ImportKArtNr = null }));
		}

		[Fact]
		public void Storno_NegatesAmountAndSwapsFinanceSide()
		{
			// GetStorno uses no state of the manager, so no repositories are needed.
			var manager = (BuchungManager)FormatterServices.GetUninitializedObject(typeof(BuchungManager));
			var original = new Planbuchung { Id = 7, Betrag = 120m, Text = "Miete", NBFinanz = NBFinanz.Positiv, Periode = new DateTime(2024, 3, 1), KostenartId = 1, KostenstelleId = 2 };

			var storno = manager.GetStorno(original);

			Assert.Equal(-120m, storno.Betrag);
			Assert.Equal(NBFinanz.Negativ, storno.NBFinanz);
			Assert.Equal("Storno Miete", storno.Text);
			Assert.Equal(original.Periode, storno.Periode);
			Assert.Same(original, storno.Storniert);

			storno.StorniertId = original.Id;
			Assert.Throws<InvalidOperationException>(() => manager.GetStorno(storno));
		}

		private static readonly string DiamantWorkbook = "<?xml version=\"1.0\"?><?mso-application progid=\"Excel.Sheet\"?><Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">"
			+ "<Worksheet ss:Name=\"Januar\"><Table><Row>" + Cell("String", "ImportKArtNr") + Cell("String", "ImportKStNr") + Cell("String", "Periode") + Cell("String", "Betrag") + Cell("String", "Text") + "</Row>"
			+ "<Row>" + Cell("Number", "4000") + Cell("Number", "100") + Cell("DateTime", "2024-01-31T00:00:00.000") + Cell("Number", "119.5") + Cell("String", "Miete") + "</Row>"
			+ "<Row>" + Cell("Number", "4010") + Cell("DateTime", "2024-01-31T00:00:00.000", 3) + Cell("Number", "-20") + "</Row><Row/></Table></Worksheet>"
			+ "<Worksheet ss:Name=\"Februar\"><Table><Row>" + Cell("String", "Text") + Cell("String", "Betrag") + Cell("String", "ImportKArtNr") + Cell("String", "Belegnummer") + Cell("String", "Kostenart") + "</Row>"
			+ "<Row>" + Cell("String", "Strom") + Cell("Number", "42.1") + Cell("Number", "4020") + Cell("Number", "815") + Cell("String", "Energie") + "</Row></Table></Worksheet></Workbook>";

		private static string Cell(string type, string value, int? index = null) => $"<Cell{(index == null ? "" : $" ss:Index=\"{index}\"")}><Data ss:Type=\"{type}\">{value}</Data></Cell>";

		/// <summary>
		/// The server offers the parser Diamant; it reads every worksheet of the workbook (SpreadsheetML 2003) by the
		/// column names of its first row, ss:Index skipping cells; a column that names no number, text or date of the
		/// booking (Kostenart) is ignored.
		/// </summary>
		[Fact]
		public void DiamantParser_ReadsEveryWorksheetByColumnNames()
		{
			Assert.Contains(new TelrovikService().GetImportParserInfos(), p => p.Name == "Diamant" && p.FileExtensions.Contains(".xml"));

			var buchungen = new DiamantImportbuchungParser().Parse(new MemoryStream(Encoding.UTF8.GetBytes(DiamantWorkbook)));

			Assert.Equal(new[] { "4000", "4010", "4020" }, buchungen.Select(b => b.ImportKArtNr));
			Assert.Equal(new[] { 119.5m, -20m, 42.1m }, buchungen.Select(b => b.Betrag));
			Assert.Equal(new[] { "100", null, null }, buchungen.Select(b => b.ImportKStNr));
			Assert.Equal(new DateTime(2024, 1, 31), buchungen[1].Periode);
			Assert.Equal(new[] { "Miete", null, "Strom" }, buchungen.Select(b => b.Text));
			Assert.Equal("815", buchungen[2].Belegnummer);
		}

		/// <summary>
		/// The booking import through the server needs the module Controlling: without a licence it is refused.
		/// </summary>
		[Fact]
		public void IstbuchungImport_WithoutLicence_IsRefused()
		{
			var refusal = Assert.Throws<LicenseException>(() => new TelrovikService().ReadImport(new ImportUpload("Diamant", new MemoryStream(Encoding.UTF8.GetBytes(DiamantWorkbook)))));
			Assert.Contains("\"Controlling\" ist nicht lizensiert", refusal.Message);
		}

		/// <summary>
		/// The sums by Finanzposition on axis A and Kostenart on axis B through the server: the A objects are the
		/// Finanzpositionen whose ids the values carry on A. Run by CoreContextTests on its fresh database, with
		/// the module Controlling licensed for the call.
		/// </summary>
		internal static void TelrovikService_SumsByFinanzpositionOnAxisA()
		{
			var jahresergebnis = new Finanzposition { Nummer = "10", Name = "Jahresergebnis", SystemType = FinanzpositionBase.Type.Jahresergebnis };
			new PermissiveRepository<FinanzpositionBase>().Save(jahresergebnis, new Finanzpositionsebene { Nummer = "95", Name = "Anfangsbestand", SystemType = FinanzpositionBase.Type.Finanzmittelbestandanfangperiode });
			LicenseManager.ManipulateLicensedModules(LicenseModule.Controlling);
			try
			{
				var sums = new TelrovikService().GetSums(new BasisDto { Type = BasisDto.BasisType.Plan, Year = 2024 }, BusinessBaseControllingGroupType.Finanzposition, BusinessBaseControllingGroupType.Kostenart, 1, 12, null);
				Assert.Contains(sums.Values, v => v.AGroupId == jahresergebnis.Id);
				Assert.Contains(sums.AGroupObjects, o => o.Id == jahresergebnis.Id && o.Name == "Jahresergebnis");
			}
			finally
			{
				LicenseManager.CheckLicense();
			}
		}
	}
}
