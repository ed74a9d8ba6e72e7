/*
 * Models one column of a capacity grid, covering a whole year or a quarter, and the items drawn in
 * its chart. Column works out the hours a part-time block provides within its term. It lists one
 * graph item per cost center and per distribution row at its Index, and reports errors when the
 * shares at that Index do not add up to one. ComparisonColumn substitutes a shared marker block
 * when none is supplied. After values change, callers run Update so that bindings refresh,
 * IsChanged is recomputed and the surrounding Kapazitätserfassung is told.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Staff;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.Client.Presentation;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Telrovik.Client.Business.Controlling.Kapazitäten
{
    /// <summary>
    /// Base for chart items; Column.Items assigns ColorIndex in enumeration order, and the
    /// subclasses clamp Verteilungsanteil to zero or more.
    /// </summary>
    abstract class GraphItem : IColorIndexed
    {
        protected GraphItem() { }

        public int ColorIndex { get; set; }
        public abstract decimal Verteilungsanteil { get; }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Code Quality", "IDE0051:Ungenutzte private Member entfernen", Justification = "<Ausstehend>")]
    class Column : ViewModel
    {
        private readonly Kapazitätserfassung context;
        private readonly IEnumerable<KostenstellenkapazitätViewModel> source;
        private readonly decimal workDaysPerYear;
        private readonly decimal workHoursPerDay;

        private int index;
        private bool isChanged;
        private decimal workHours;

        public Column(Kapazitätserfassung context, IEnumerable<KostenstellenkapazitätViewModel> source, int index, byte? quartal, TeilzeitblockDto teilzeitblock, bool isWritable, decimal workDaysPerYear, decimal workHoursPerDay, int year)
        {
            this.context = context;
            this.source = source ?? throw new ArgumentNullException(nameof(source));
            Index = index;
            Year = year;
            this.workDaysPerYear = workDaysPerYear;
            this.workHoursPerDay = workHoursPerDay;
            Quartal = quartal;
            Teilzeitblock = teilzeitblock;
            // A writable column whose block has zero weekly hours becomes read-only and is flagged
            // as locked instead; a non-writable column is never flagged.
            IsWritable = isWritable && teilzeitblock.HoursPerWeek != decimal.Zero;
            IsLockedBecauseOfTeilzeit = isWritable && teilzeitblock.HoursPerWeek == decimal.Zero;
            SetColumnWorkHours();
        }

        public int Year { get; }

        public int Index
        {
            get => index;
            private set
            {
                if (index == value)
                    return;
                index = value;
                OnPropertyChanged(nameof(Index));
            }
        }

        public bool IsChanged
        {
            get => isChanged;
            private set
            {
                if (isChanged == value)
                    return;
                isChanged = value;
                OnPropertyChanged(nameof(IsChanged));
            }
        }

        /// <summary>
        /// Yields lazily and builds new items on every enumeration. For each cost center it yields
        /// its own value at Index, then one item per distribution row. ColorIndex counts across all
        /// of them, so two cost centers with one and two rows get 0,1 and 2,3,4.
        /// </summary>
        public IEnumerable<GraphItem> Items
        {
            get
            {
                int i = 0;
                foreach (var pair in source)
                {
                    yield return new KostenstelleGraphItem(pair, pair.Values[Index]) { ColorIndex = i++ };
                    foreach (var row in pair)
                        yield return new VerteilungGraphItem(pair, row, row.Values[Index]) { ColorIndex = i++ };
                }
            }
        }

        public decimal WorkHours
        {
            get => workHours;
            private set
            {
                if (decimal.Equals(workHours, value))
                    return;
                workHours = value;
                OnPropertyChanged(nameof(WorkHours));
            }
        }

        /// <summary>
        /// Weekly hours relative to a five-day week of workHoursPerDay, e.g. 20 hours with 8 hours
        /// per day gives 0.5.
        /// </summary>
        public decimal VZÄ { get => Teilzeitblock.HoursPerWeek / (5M * workHoursPerDay); }

        public byte? Quartal { get; }

        public TeilzeitblockDto Teilzeitblock { get; }

        public bool IsWritable { get; }

        public virtual bool IsActive => Teilzeitblock.HoursPerWeek > decimal.Zero;

        /// <summary>
        /// Null whenever weekly hours are nonzero; otherwise the block's comment, or "inaktiv" when
        /// that is empty.
        /// </summary>
        public virtual string InactivityText => Teilzeitblock.HoursPerWeek == decimal.Zero ? (string.IsNullOrEmpty(Teilzeitblock.Kommentar) ? "inaktiv" : Teilzeitblock.Kommentar) : null;

        public bool IsLockedBecauseOfTeilzeit { get; }

        /// <summary>
        /// The BasisDto text is used only when TermTitle is null, which happens for a whole-year
        /// column whose block covers the full year.
        /// </summary>
        public virtual string Title => TermTitle ?? new BasisDto(Teilzeitblock.BasisType, Year).ToString();

        protected string TermTitle
        {
            get
            {
                // The term is the quarter's three months, or January to December when Quartal is
                // null.
                var termStart = new DateTime(Year, Quartal == null ? 1 : (Quartal.Value - 1) * 3 + 1, 1);
                int endMonth = Quartal == null ? 12 : Quartal.Value * 3;
                var termEnd = new DateTime(Year, endMonth, DateTime.DaysInMonth(Year, endMonth));
                // A block covering the whole term gives "n. Quartal", or null for a year column.
                if (Teilzeitblock.Beginn <= termStart && (Teilzeitblock.Ende == null || Teilzeitblock.Ende >= termEnd))
                    return Quartal != null ? string.Format("{0}. Quartal", Quartal.Value) : null;

                // Otherwise the block is clipped to the term, e.g. Q2 with a block starting 15 May
                // and no end gives "15.05. – 30.06.".
                var from = Teilzeitblock.Beginn < termStart ? termStart : Teilzeitblock.Beginn;
                var to = Teilzeitblock.Ende == null || Teilzeitblock.Ende > termEnd ? termEnd : Teilzeitblock.Ende;
                return string.Format("{0:dd.MM.} – {1:dd.MM.}", @from, to);
            }
        }

        public void Update()
        {
            OnPropertyChanged(nameof(Items));
            OnPropertyChanged(nameof(HasErrors));
            // && binds tighter than ||: an item counts as changed if it is changed and has a value
            // here, or if its value at this index is itself changed. This is checked for each cost
            // center and each of its rows, and a deleted row also counts.
            IsChanged = source.Any(e => e.IsChanged && e.Values[Index].HasValue || e.Values[Index].IsChanged ||
                e.Any(v => v.IsChanged && v.Values[Index].HasValue || v.Values[Index].IsChanged)) || IsAnyRowDeleted;
            // The context is notified on every Update, even when IsChanged stays the same.
            context.OnChanged();
        }

        public override string ToString() => string.Format("Spalte {0}", Index);

        public override bool HasErrors => GetAnnotations().Any();

        private bool isAnyRowDeleted;

        /// <summary>
        /// Setting this does not call Update by itself; IsChanged picks it up on the next Update.
        /// </summary>
        public bool IsAnyRowDeleted { get => isAnyRowDeleted;
            set
            {
                if (isAnyRowDeleted == value)
                    return;
                isAnyRowDeleted = value;
                OnPropertyChanged(nameof(IsAnyRowDeleted));
            }
        }

        private void OnIsAnyRowDeleted()
        {
            Update();
        }

        public IEnumerable<Presentation.Editor.AnnotationError> GetAnnotations()
        {

            // No checks run while no cost center has a value in this column.
            if (source.Any(k => k.Values[Index].HasValue))
            {
                // Missing shares count as zero. For example, shares 0.6 and 0.5 leave -0.1,
                // reported as too much, with WorkHours 400 giving 40 hours.
                var left = 1 - source.Sum(k => k.Values[Index].Anteil ?? 0);
                if (left < 0)
                {
                    left = Math.Abs(left);
                    yield return new Presentation.Editor.AnnotationError($"Es wurden {left:P2} bzw. {Math.Round(left * WorkHours, 2, MidpointRounding.AwayFromZero)} Stunden zu viel verteilt.");
                }
                else if (left > 0)
                    yield return new Presentation.Editor.AnnotationError($"Die Kapazitäten wurden nicht vollständig verteilt. Es fehlen noch {left:P2} bzw. {Math.Round(left * WorkHours, 2, MidpointRounding.AwayFromZero)} Stunden.");
                // The row shares of each cost center are rounded to two places before comparing
                // with 1, so 1.004 passes while 1.005 rounds away to 1.01 and is reported.
                foreach (var kstMod in source.Where(k => Math.Round(k.Sum(v => v.Values[Index].Anteil ?? 0), 2, MidpointRounding.AwayFromZero) > 1).Select(k => k.Kostenstelle))
                    yield return new Presentation.Editor.AnnotationError($"Die Summe der Kapazitätsverteilungen unter {kstMod} überschreitet den Anteil der Kapazität.");
                // Warns about cost centers that have no share of their own in this column while
                // some of their rows do.
                foreach (var kstWarn in source.Where(k => !k.Values[Index].HasValue && k.Any(v => v.Values[Index].HasValue)).Select(k => k.Kostenstelle))
                    yield return new Presentation.Editor.AnnotationError($"{kstWarn} hat keinen Anteil, besitzt aber Kapazitätsverteilungen mit Anteil.");
            }
        }

        private void SetColumnWorkHours()
        {
            // Start and end fall back to the year's bounds unless the block begins or ends within
            // Year.
            var termStart = Teilzeitblock.Beginn.Year == Year ? Teilzeitblock.Beginn : new DateTime(Year, 1, 1);
            var termEnd = Teilzeitblock.Ende.HasValue && Teilzeitblock.Ende.Value.Year == Year ? Teilzeitblock.Ende.Value : new DateTime(Year, 12, 31);
            var term = Quartal.HasValue ? 3M : 12M;
            // Fractional months are only computed when the block covers part of the year;
            // otherwise term stays 12 or 3.
            if (termStart > new DateTime(Year, 1, 1) || termEnd < new DateTime(Year, 12, 31))
            {
                if (Quartal.HasValue)
                {
                    var quartal = new { from = new DateTime(Year, (Quartal.Value - 1) * 3 + 1, 1), to = new DateTime(Year, Quartal.Value * 3, DateTime.DaysInMonth(Year, Quartal.Value * 3)) };
                    if (termStart < quartal.from) termStart = quartal.from;
                    if (termEnd > quartal.to) termEnd = quartal.to;
                }
                // Counts the whole months strictly between the start and end months, then adds the
                // covered fraction of each.
                term = Math.Max(0, termEnd.Month - termStart.Month - 1);
                // For example, a year column starting 16 April with no end gives 7 whole months
                // plus (30+1-16)/30 = 0.5 plus 31/31 = 1, so term is 8.5.
                if (termStart.Month == termEnd.Month)
                    term += (decimal)(termEnd.Day + 1 - termStart.Day) / DateTime.DaysInMonth(Year, termStart.Month);
                else
                {
                    int start = DateTime.DaysInMonth(Year, termStart.Month);
                    term += (decimal)(start + 1 - termStart.Day) / start;
                    term += (decimal)termEnd.Day / DateTime.DaysInMonth(Year, termEnd.Month);
                }
            }
            // workDaysPerYear/12 gives days per month, and HoursPerWeek/5 gives hours per day:
            // with 240 days, 40 hours and term 8.5 this is 20 × 8.5 × 8 = 1360.
            WorkHours = workDaysPerYear / 12M * term * Teilzeitblock.HoursPerWeek / 5M;
        }

        /// <summary>
        /// Shifts the column by one position and raises the Index change; Items and GetAnnotations
        /// read their values at the new index.
        /// </summary>
        public void UpdateIndex(bool raise)
        {
            Index = raise ? Index + 1 : Index - 1;
        }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1010:Generic interface should also be implemented", Justification = "<Ausstehend>")]
    class ComparisonColumn : Column
    {
        /// <summary>
        /// One shared instance; IsEmpty recognises it by its type.
        /// </summary>
        private static readonly TeilzeitblockDto emptyTeilzeitblock = new EmptyTeilzeitblock();

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2237:Add [Serializable] to type", Justification = "<Ausstehend>")]
        sealed class EmptyTeilzeitblock : TeilzeitblockDto { }

        private readonly BasisDto.BasisType type;

        /// <summary>
        /// Null blocks are replaced before the base constructor runs, because that constructor
        /// reads HoursPerWeek.
        /// </summary>
        public ComparisonColumn(Kapazitätserfassung context, IEnumerable<KostenstellenkapazitätViewModel> source, int index, byte? quartal, TeilzeitblockDto teilzeitblock, bool isWritable, decimal workDaysPerYear, decimal workHoursPerDay, int year, BasisDto.BasisType type)
            : base(context, source, index, quartal, teilzeitblock ?? emptyTeilzeitblock, isWritable, workDaysPerYear, workHoursPerDay, year) => this.type = type;

        public override string Title
        {
            get
            {
                // Shows the basis type and year, plus the term text when there is one, e.g. "X
                // 2024, 2. Quartal".
                string title = $"{ type} { Year}";
                string term = TermTitle;
                return string.IsNullOrEmpty(term) ? title : title + ", " + term;
            }
        }

        public override bool IsActive => !IsEmpty && base.IsActive;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Globalization", "CA1307:Specify StringComparison for clarity", Justification = "<Ausstehend>")]
        public bool IsEmpty => Teilzeitblock is EmptyTeilzeitblock;

        public override string InactivityText => IsEmpty ? "keine Erfassung" : base.InactivityText;
    }

    [ValueConversion(typeof(IList<Kostenstellenwert>), typeof(Kostenstellenwert))]
    internal class KStKapazitätConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Expects the value list, the int index and a property name as the parameter, and
            // reads that property by reflection from the list element at the index. Any other
            // combination throws.
            if (values[0] is IList<Kostenstellenwert> list && values[1] is int i && parameter is string p)
            {
                var wert = list[i];
                var prop = typeof(Kostenstellenwert).GetProperty(p);
                return prop.GetValue(wert);
            }
            else
                throw new NotImplementedException();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns itself so the converter can be used directly as a markup extension in XAML.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }

    class KostenstelleGraphItem : GraphItem
    {
        public KostenstelleGraphItem(KostenstellenkapazitätViewModel viewModel, Kostenstellenwert value)
        {
            Row = viewModel;
            Value = value;
        }

        /// <summary>
        /// The remaining share when it is present and not negative, otherwise 0.
        /// </summary>
        public override decimal Verteilungsanteil => Value.RestAnteil.HasValue && Value.RestAnteil.Value >= 0 ? Value.RestAnteil.Value : 0;

        public KostenstellenkapazitätViewModel Row { get; }

        public Kostenstellenwert Value { get; }
    }

    class VerteilungGraphItem : GraphItem
    {
        /// <summary>
        /// Copies the cost center from the parent and the comment and objects from the row at
        /// construction; Value is the row's Wert at the column index.
        /// </summary>
        public VerteilungGraphItem(KostenstellenkapazitätViewModel parent, KapazitätsverteilungViewModel row, Wert value)
        {
            Kostenstelle = parent.Kostenstelle;
            Kommentar = row.Kommentar;
            Object1 = row.Object1;
            Object2 = row.Object2;
            Value = value;
        }

        /// <summary>
        /// GetValueOrDefault(-1) sends a missing share to the 0 branch, so both null and negative
        /// shares yield 0.
        /// </summary>
        public override decimal Verteilungsanteil => Value.Anteil.GetValueOrDefault(-1) >= 0 ? Value.Anteil.Value : 0;

        public Telrovik.BusinessObjects.Business.Kostenstelle.KostenstelleListDto Kostenstelle { get; }

        public Telrovik.BusinessObjects.Business.BusinessBaseObjectListDto Object1 { get; }

        public Telrovik.BusinessObjects.Business.BusinessBaseObjectListDto Object2 { get; }

        public string Kommentar { get; }

        public Wert Value { get; }
    }

    /// <summary>
    /// An annotation that keeps a reference to the column it refers to.
    /// </summary>
    internal class AnnotationInactiveTBWithKapazitäten : Presentation.Editor.Annotation
    {
        public AnnotationInactiveTBWithKapazitäten(string message, Column column) : base(message)
        {
            Column = column;
        }

        public Column Column { get; }
    }
}
