// Client tests (controlling overview): the Bilanzgruppe filter of its sums and its saved view.
// Only WPF-free code is touched (the filter's rule, the settings classes), so they run under Mono too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Business.Controlling;
using Telrovik.Client.Business.Controlling.Finanzcontrolling;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.DeltaColumn;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;
using Telrovik.Client.Common;
using Xunit;
using Gruppe = Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition.BilanzpositionListBaseDto.Bilanzgruppe;

namespace Telrovik.Tests.Client
{
    /// <summary>
    /// Checks two WPF-free parts of the controlling overview. First, the Bilanzgruppe filter's
    /// choice of sum rows, keyed by each Kostenart's group. Second, an XmlSerializer round trip of
    /// the saved view settings, with one column of each kind, a delta linking two columns by Id, a
    /// row sum column, a collapsed row and a stored criteria value.
    /// </summary>
    public class ControllingColumnsTests
    {
        [Fact]
        public void BilanzgruppeFilterKeepsTheSumsOfItsKostenarten()
        {
            // Kostenart 1 to 4 by the group of their Bilanzposition; 5 has none known.
            var gruppen = new Dictionary<int, Gruppe?> { [1] = Gruppe.Aktiva, [2] = Gruppe.Passiva, [3] = Gruppe.Aufwand, [4] = Gruppe.Umlage };
            // Each sum row has AGroupId equal to its Kostenart id (1 to 5) and the same BGroupId
            // 7. The AGroupIds of the rows that are kept therefore name the kept Kostenarten
            // directly.
            var sums = new ControllingValueCollection
            {
                Values = Enumerable.Range(1, 5).Select(id => new ControllingColumnValue { AGroupId = id, BGroupId = 7, Value = id }).ToArray()
            };

            // Runs the filter and returns the AGroupIds of the rows it kept, in their order.
            int[] Kept(BusinessBaseControllingBilanzgruppeFilter filter) => filter.Apply(sums, gruppen).Values.Select(v => v.AGroupId.Value).ToArray();

            // Bilanz keeps only Aktiva and Passiva, that is Kostenart 1 and 2.
            Assert.Equal(new[] { 1, 2 }, Kept(BusinessBaseControllingBilanzgruppeFilter.Bilanz));
            // The results only: neither the balance nor the Umlagen nor a Kostenart of no known group.
            Assert.Equal(new[] { 3 }, Kept(BusinessBaseControllingBilanzgruppeFilter.GuV));
            // Alle keeps all five rows, including 5, which has no entry in gruppen.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Kept(BusinessBaseControllingBilanzgruppeFilter.Alle));
        }

        [Fact]
        public void SavedViewComesBackAsSaved()
        {
            // As ControllingViewModel.GetSettings fills it and the saved views write it (XmlSerializer of its type).
            var sum = new ColumnDefinitionSettingsItem { Id = Guid.NewGuid(), Header = "<Basis> <Monate>", BasisType = BasisDto.BasisType.Ist, MonthPeriod = new MonthPeriod { From = 2, Until = 4 }, PlanstandId = 3 };
            var kapazität = new Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview.KapazitätColumn.SettingsItem { Id = Guid.NewGuid(), Header = "Kapazität", SystemYearOffset = -1, BasisType = BasisDto.BasisType.Plan, Unit = KapazitätUnit.Stunde };
            var settings = new ControllingViewModelSettings { ViewModelType = "Overview", IsThousand = true, PrintTitle = "Plan", PrintTitleRight = "2025" };
            // The list is typed as the base class but holds four subtypes. XmlSerializer writes a
            // derived type only if it has been told about that type, so this round trip fails if
            // any subtype is left unknown to it.
            settings.ColumnDefinitionItems.AddRange(new ColumnDefinitionSettingsBaseItem[]
            {
                sum, kapazität,
                new ColumnKommentarDefinitionSettingsItem { Id = Guid.NewGuid(), BasisType = BasisDto.BasisType.Plan, IsBemerkung = true },
                new ColumnSteigerungDefinitionSettingsItem { Id = Guid.NewGuid(), SystemYearOffset = 1 }
            });
            // The delta refers to its two columns only by their Guids, so those Ids must come back
            // unchanged for the link to hold.
            settings.DeltaColumnDefinitions.Add(new DeltaColumnDefinition { Id = Guid.NewGuid(), Header = "Delta", FromColumnDefinitionId = sum.Id, ToColumnDefinitionId = kapazität.Id, DeltaType = DeltaType.Percentage, Maximum = 10 });
            settings.SumColumnDefinitions.Add(new Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview.RowSumColumn.ColumnDefinition { Id = Guid.NewGuid(), Header = "Summe", Unit = KapazitätUnit.Arbeitswert });
            settings.CollapsedRowIds.Add(new RowId(RowType.GroupRow, 12, null));
            // The criteria value is stored as a plain int under its property name.
            settings.CriteriaPropertyValues.Add(new Telrovik.Client.Settings.ViewModelSettings.ViewModelSettingsPropertyValue { PropertyName = "GroupType", Value = 3 });

            var serializer = new XmlSerializer(typeof(ControllingViewModelSettings));
            var writer = new StringWriter();
            serializer.Serialize(writer, settings);
            var restored = (ControllingViewModelSettings)serializer.Deserialize(new StringReader(writer.ToString()));

            // Assert.Equal compares objects with Equals, so this passes only if
            // ControllingViewModelSettings compares by value, since restored is a new object.
            Assert.Equal(settings, restored);
            Assert.Equal(KapazitätUnit.Arbeitswert, restored.SumColumnDefinitions.Single().Unit);
            // The int 3 stored above must come back converted to the enum type that is asked for,
            // as the test expects Kostenstelle.
            Assert.True(restored.TryGetCriteriaPropertyValue("GroupType", out ControllingGroupType groupType));
            Assert.Equal(ControllingGroupType.Kostenstelle, groupType);
        }
    }
}
