using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using Telrovik.BusinessLogicLayer.Buchungen;
using Telrovik.BusinessLogicLayer.Buchungen.Import;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Shared;
using Xunit;

namespace Telrovik.Tests
{
	/// <summary>
	/// Rules of the booking import and of the reversal of planned bookings; no database needed.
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
	}
}
