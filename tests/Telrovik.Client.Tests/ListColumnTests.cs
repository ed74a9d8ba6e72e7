// Client tests (Telrovik.Client): the columns a list shows, made from its column
// definitions by the ControlItemsGenerator (ListViewModel.ListColumns, bound by List.xaml through
// ListColumnsConverter). No WPF type is touched.
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Presentation.Editor;
using Xunit;

namespace Telrovik.Tests.Client
{
    public class ListColumnTests
    {
        /// <summary>A row shaped as the lists' ListItemViewModel: the DTO under "Dto".</summary>
        public class Row
        {
            public PersonPreviewDto Dto { get; set; }
        }

        /// <summary>A generated row type: the DTO's fields copied, and one of a subtype.</summary>
        public class GeneratedRow
        {
            public KostenstellePreviewDto Dto { get; set; }

            public string Kurzbezeichnung { get; set; }

            [Display(Name = "Verantwortlich", GroupName = "Stammdaten", Order = 4)]
            public PersonListDto Verantwortlicher { get; set; }
        }

        [Fact]
        public void PersonenListShowsTheFieldsGroupByGroupWithTheConfiguredFormat()
        {
            // As PersonListViewModel configures its column.
            var generator = new ControlItemsGenerator();
            ControlItemPropertyConfiguration<PersonPreviewDto>.ForProperty(generator, p => p.HoursPerWeek)
                .FormatAsWhen(new DisplayFormatAttribute { DataFormatString = "{0:F2}h" }, e => e.HoursPerWeek != null);

            var columns = generator.GetColumns(typeof(PersonPreviewDto), typeof(Row)).ToArray();

            Assert.Equal(new[] { "Titel", "Vorname", "Nachname", "Personalnummer", "Geschlecht", "Position", "Arbeitgeber",
                                 "E-Mail", "Abteilung", "Kategorie", "Stunden pro Woche", "Kommentar", "Eintrittsdatum", "Austrittsdatum" },
                columns.Select(c => c.Header));
            Assert.All(columns, c => Assert.StartsWith("Dto.", c.Path));
            Assert.Equal("Dto.PN", columns[3].Path);
            Assert.Equal("{0:F2}h", columns.Single(c => c.Path == "Dto.HoursPerWeek").StringFormat);
            Assert.Equal("{0:d}", columns.Single(c => c.Path == "Dto.Eintrittsdatum").StringFormat);
            Assert.Null(columns[0].StringFormat);
        }

        [Fact]
        public void RowsWithTheirOwnFieldsAreBoundDirectlyAndAddTheirFurtherFields()
        {
            var columns = new ControlItemsGenerator().GetColumns(typeof(KostenstellePreviewBaseDto), typeof(GeneratedRow)).ToArray();

            Column("Nummer", "Dto.Nummer");
            Column("Kurzbezeichnung", "Kurzbezeichnung");
            Column("Verantwortlich", "Verantwortlicher");
            Column("Beschreibung", "Dto.Beschreibung");
            Assert.Equal(6, columns.Length);

            void Column(string header, string path) => Assert.Equal(path, columns.Single(c => c.Header == header).Path);
        }
    }
}
