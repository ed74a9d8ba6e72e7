// Client tests, saved views and help (Telrovik.Client): the store behind Ansicht speichern, the
// menu entries of the saved views and the Ansichten verwalten dialog; the address F1 opens. No WPF
// type is touched.
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Telrovik.Client.Business.Base;
using Telrovik.Client.Presentation.Controls;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.Settings.ViewModelSettings;
using Xunit;

namespace Telrovik.Tests.Client
{
    public class SavedViewTests
    {
        /// <summary>
        /// The view model type of every view these tests save; the store keeps each type's views in
        /// its own directory, so these tests touch only their own, and Screen + ".Andere" stands
        /// for some other screen.
        /// </summary>
        private const string Screen = "Telrovik.Tests.Client.SavedViewTests.Kostenarten";

        /// <summary>A list's view as BusinessBaseObjectList.GetSettings makes it.</summary>
        private static BusinessBaseObjectListSettings View(string name, bool tree) => new BusinessBaseObjectListSettings
        {
            Name = name,
            ViewModelType = Screen,
            IsTreeViewEnabled = tree,
            CriteriaPropertyValues = { new ViewModelSettingsPropertyValue { PropertyName = "ShowDeletedItems", Value = true } },
            DataGridLayoutInfo = new DataGridLayoutInfo
            {
                Columns = { new DataGridLayoutInfo.ColumnLayoutInfo { Header = "Nummer", DisplayIndex = 1, Width = 80, IsVisible = true, SortDirection = ListSortDirection.Descending } }
            }
        };

        /// <summary>
        /// Deletes the store's directory for a type with all views in it, so a test starts with
        /// none; the Exists check is there because Directory.Delete throws on a missing directory.
        /// </summary>
        private static void Clear(string viewModelType)
        {
            if (Directory.Exists(ViewModelSettingsStore.GetDirectory(viewModelType)))
                Directory.Delete(ViewModelSettingsStore.GetDirectory(viewModelType), true);
        }

        [Fact]
        public void ViewSavedUnderANameIsOfferedWithItsSettingsAndReplacedUnderTheSameName()
        {
            Clear(Screen);
            var changed = new List<string>();
            // The handler gets the type name of each change, and changes to other types may arrive
            // too, which is why the count below keeps only Screen's.
            ViewModelSettingsStore.Changed += (_, type) => changed.Add(type);

            // A name that is no file name ("/") still names the view.
            ViewModelSettingsStore.Save(View("Gelöschte/alle", false));
            Assert.True(ViewModelSettingsStore.Exists(Screen, "Gelöschte/alle"));
            // The same name again, now with the tree on: Assert.Single below shows this replaced
            // the first file rather than adding a second.
            ViewModelSettingsStore.Save(View("Gelöschte/alle", true));

            var view = Assert.IsType<BusinessBaseObjectListSettings>(Assert.Single(ViewModelSettingsStore.Load(Screen)));
            Assert.Equal("Gelöschte/alle", view.Name);
            Assert.True(view.IsTreeViewEnabled);
            // Passes only if the value was found and is true.
            Assert.True(view.TryGetCriteriaPropertyValue("ShowDeletedItems", out bool showDeleted) && showDeleted);
            var column = Assert.Single(view.DataGridLayoutInfo.Columns);
            // One tuple compares the four layout fields of the single column at once.
            Assert.Equal(("Nummer", 1, 80.0, ListSortDirection.Descending), (column.Header, column.DisplayIndex, column.Width, column.SortDirection.Value));
            // Two saves, so two Changed events for Screen.
            Assert.Equal(new[] { Screen, Screen }, changed.Where(t => t == Screen));
            // Another type's views are kept apart and so show none of these.
            Assert.Empty(ViewModelSettingsStore.Load(Screen + ".Andere"));
        }

        [Fact]
        public void ImportTakesTheScreensViewsAndNamesTheFilesItCantTake()
        {
            Clear(Screen);
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // own is a valid export for Screen, other one for another screen, broken cut-off XML,
            // foreign a valid file with another root element.
            string own = Path.Combine(folder, "own.xml"), other = Path.Combine(folder, "other.xml"), broken = Path.Combine(folder, "broken.xml"), foreign = Path.Combine(folder, "foreign.xml");
            ViewModelSettingsStore.Export(View("Baum", true), own);
            var otherView = View("Baum", true);
            otherView.ViewModelType = Screen + ".Andere";
            ViewModelSettingsStore.Export(otherView, other);
            File.WriteAllText(broken, "<BusinessBaseObjectListSettings><Name>");
            File.WriteAllText(foreign, "<FavouriteList />");
            // The list the dialog holds before import; "baum" differs from the imported "Baum"
            // only in case.
            var views = new List<ViewModelSettings> { View("baum", false), View("Liste", false) };

            ImportResult result = ViewModelSettingsStore.Import(Screen, new[] { own, other, broken, foreign }, views);

            // Errors come in the order the files were given; own is the only file taken.
            Assert.Equal(new[] { other, broken, foreign }, result.Errors.Select(e => e.FileName));
            // The imported view replaces the one of the same name.
            Assert.Equal(new[] { "Baum", "Liste" }, views.Select(v => v.Name));
            // The first entry now has the tree on, so the import replaced "baum" in place instead
            // of appending; the count of two shows the name match ignores case.
            Assert.True(((BusinessBaseObjectListSettings)views[0]).IsTreeViewEnabled);

            // OK in Ansichten verwalten keeps the list as it is.
            ViewModelSettingsStore.Save(View("Gelöscht", false));
            // Replace stores the list as the screen's whole set: "Gelöscht", saved just before, is
            // gone afterwards.
            ViewModelSettingsStore.Replace(Screen, views);
            Assert.Equal(new[] { "Baum", "Liste" }, ViewModelSettingsStore.Load(Screen).Select(v => v.Name));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void HelpOpensTheWikiPageOnlineOrItsLocalCopy()
        {
            var page = new HelpPageAttribute("Kostenträger", "neu");

            // Online, the page name and "#" plus the anchor follow the wiki's base address.
            Assert.Equal(WikiPageAttribute.WikiUrl + "Kostenträger#neu", HelpProvider.GetUrl(page, false, "/opt/telrovik"));
            // Offline, the page is an .html file in the install directory's Help folder; its name
            // is percent-encoded as UTF-8, so "ä" becomes "%C3%A4".
            Assert.Equal("file:///opt/telrovik/Help/Kostentr%C3%A4ger.html#neu", HelpProvider.GetUrl(page, true, "/opt/telrovik"));
            // Without an anchor no "#" is added.
            Assert.Equal("file:///opt/telrovik/Help/Systemeinstellungen.html", HelpProvider.GetUrl(new HelpPageAttribute("Systemeinstellungen"), true, "/opt/telrovik"));
            // A page outside the wiki has no local copy.
            Assert.Equal("https://example.org/hilfe", HelpProvider.GetUrl(new HelpUrlAttribute("https://example.org/hilfe"), true, "/opt/telrovik"));
        }
    }
}
