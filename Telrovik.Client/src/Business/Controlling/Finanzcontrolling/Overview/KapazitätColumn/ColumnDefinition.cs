/*
 * Defines the capacity column of the overview grid. The definition keeps a basis type and a unit,
 * saves both to a SettingsItem and reads them back from one, and adds the unit to the data URI of
 * its path. SettingsItem counts as equal only when its base fields, basis type and unit all match.
 * The grid column shows an empty cell for rows that cannot have capacities, and the header exposes
 * the column sum and the hours of a full-time position, both with change notification.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;
using static Telrovik.BusinessObjects.Controlling.Finanzcontrolling.BasisDto;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview.KapazitätColumn
{
    /// <summary>
    /// Column of the staff capacities booked on a basis, shown in the chosen unit.
    /// </summary>
    [DisplayName("Kapazitätsspalte")]
    [DefaultHeader("Kapazität <Basis>")]
    [AvailableHeaderPlaceholders("<Basis>", "<Typ>", "<Jahr>")]
    internal class ColumnDefinition : BasisColumnDefinition
    {
        public const string Path = "Kapazitäten";

        /// <summary>
        /// Backing field of Unit; it holds the type's default until it is set.
        /// </summary>
        private KapazitätUnit unit;

        public ColumnDefinition()
        {
        }

        /// <summary>
        /// The base constructor takes the shared settings, and this constructor copies only the
        /// fields that are specific to capacity columns.
        /// </summary>
        public ColumnDefinition(SettingsItem settingsItem) : base(settingsItem)
        {
            BasisType = settingsItem.BasisType;
            Unit = settingsItem.Unit;
        }

        public KapazitätUnit Unit
        {
            get => unit;
            set
            {
                // An unchanged value returns here, so listeners are notified only on a real
                // change.
                if (unit == value)
                    return;
                unit = value;
                OnPropertyChanged(nameof(Unit));
            }
        }

        /// <summary>
        /// This mirrors the settings constructor, so a definition saved and then loaded back keeps
        /// its basis type and unit.
        /// </summary>
        public override ColumnDefinitionSettingsBaseItem GetSettingsItem() => new SettingsItem
        {
            Id = Id,
            Header = Header,
            SystemYearOffset = SystemYearOffset,
            BasisType = BasisType,
            Unit = Unit
        };

        /// <summary>
        /// The unit is appended with '&amp;', so this relies on the base URI already having a query
        /// string; the unit is written in its string form.
        /// </summary>
        public override Uri GetUri(int systemYear) => new Uri($"{GetUri(Path, systemYear).AbsoluteUri}&{UriParameterNames.Unit}={Unit}");
    }

    public class SettingsItem : ColumnDefinitionSettingsBaseItem
    {
        public BasisType BasisType { get; set; }
        public KapazitätUnit Unit { get; set; }

        /// <summary>
        /// The base equality must also hold, so two items with the same unit but different headers
        /// are not equal.
        /// </summary>
        public override bool Equals(object obj) => obj is SettingsItem other && base.Equals(obj) && BasisType == other.BasisType && Unit == other.Unit;

        /// <summary>
        /// Every field compared in Equals also feeds the hash, so equal items hash alike.
        /// </summary>
        public override int GetHashCode() => ((unchecked(1306735913 * -1521134295) + base.GetHashCode()) * -1521134295 + BasisType.GetHashCode()) * -1521134295 + Unit.GetHashCode();
    }

    /// <summary>
    /// Grid column of a capacity column definition; rows that cannot have capacities show an
    /// empty cell, as in the printout.
    /// </summary>
    internal class DataGridKapazitätColumn : DataGridControllingBaseColumn
    {
        /// <summary>
        /// Rows marked ICannotHaveKapazitäten get a bare TextBlock with no bound value.
        /// </summary>
        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
            => dataItem is ICannotHaveKapazitäten ? new TextBlock() : base.GenerateElement(cell, dataItem);
    }

    /// <summary>
    /// Header of a capacity column with the column sum and the hours of a full-time position.
    /// </summary>
    public class ColumnHeader : ColumnHeaderViewModel
    {
        /// <summary>
        /// This is nullable, so a column with no values can show no sum at all instead of zero.
        /// </summary>
        private decimal? sum;
        private decimal hours;

        public decimal? Sum
        {
            get => sum;
            set
            {
                if (sum == value)
                    return;
                sum = value;
                OnPropertyChanged();
            }
        }

        public decimal Hours
        {
            get => hours;
            set
            {
                if (hours == value)
                    return;
                hours = value;
                OnPropertyChanged();
            }
        }
    }
}
