/*
 * Copies the selected person rows of a list box to the clipboard in two formats at once.
 * OnListCopy runs for a copy command. It asks the list's view model to turn each selected
 * PersonEntry into string cells, with numbers in N2 format. CreateDataObject then joins those
 * cells into tab-separated text and CSV.
 */
using Telrovik.Client.Presentation;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telrovik.Client.Extensions;

namespace Telrovik.Client.Business.Controlling.Kapazitäten.Overview
{
	/// <summary>
    /// Interaction logic for CoverageListControl.xaml
    /// </summary>
    public partial class CoverageListControl : Presentation.Windows.UserControl
    {
        public CoverageListControl()
        {
            InitializeComponent();
        }

        public void OnListCopy(object sender, ExecutedRoutedEventArgs args)
        {
            if(sender is ListBox lb)
            {
                var vm = lb.DataContext as IPersonEntryStringRowProvider;
                // Every selected item must be a PersonEntry. Passing true keeps the data on the
                // clipboard after the application exits.
                Clipboard.SetDataObject(CreateDataObject(lb.SelectedItems.Cast<PersonEntry>().Select(e => vm.ProvideStringRow(e, v => v.ToString("N2")))), true);
            }
        }

        private static IDataObject CreateDataObject(IEnumerable<IEnumerable<string>> data)
        {
            var text = string.Join(System.Environment.NewLine, data.Select(l => string.Join("\t", l)));
            var csv = data.AsCSV();
            var dataObject = new DataObject();
            dataObject.SetText(text);
            dataObject.SetData(DataFormats.CommaSeparatedValue, csv);
            return dataObject;
        }
	}
}
