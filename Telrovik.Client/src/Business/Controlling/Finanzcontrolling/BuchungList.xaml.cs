/*
 * A user control that hands printing, Excel export, print options and header repetition to its
 * inner List control, and draws its own page header from the print view model held in DataContext.
 * The header is laid out in two passes. GetPrintHeader measures the texts and the tag area to
 * report the header height, then returns a callback that draws them through InternalGetPrintHeader
 * when the page is printed. Both passes must use the same fonts, widths and offsets, so a layout
 * change in one needs the same change in the other.
 */
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Presentation.Export;
using Telrovik.Client.Presentation.List;
using Telrovik.Client.Presentation.Print;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling
{
    /// <summary>
    /// Interaction logic for BuchungList.xaml
    /// </summary>
    public partial class BuchungList : UserControl, IPrintable, IExcelExportable
    {
        /// <summary>
        /// Size 12 is for the subtitle and the filter base-object text; size 18 is for the sum and
        /// the title.
        /// </summary>
        private const int headerDefaultFontSize = 12; private const int headerLargeFontSize = 18;


        public BuchungList()
        {
            InitializeComponent();

            // For copied grid items, this unwraps each ExpandableWrapper and keeps only the
            // wrapped objects that are BuchungDto; any other item is left out of this format.
            List.FilterDataGridItems.AddClipboardFormat("BuchungDto", (o)
                => o.OfType<ExpandableWrapper>().Select(e => e.Object).OfType<BuchungDto>().ToArray());
        }

        /// <summary>
        /// Header repetition, export, document building and print options are all taken from List
        /// unchanged.
        /// </summary>
        public bool RepeatTableHeaders => ((IPrintable)this.List).RepeatTableHeaders;

        public System.Threading.Tasks.Task ExportToExcel()
        {
            return ((IExcelExportable)List).ExportToExcel();
        }

        public FlowDocument GetFlowDocument(IEnumerable<PrintOption> printOptions, Size pageSize, PageOrientation pageOrientation)
        {
            return ((IPrintable)this.List).GetFlowDocument(printOptions, pageSize, pageOrientation);
        }

        public Action<DrawingContext, Rect, int, int> GetPrintHeader(FlowDocument document, double maxWidth, out double headerHeight)
        {
            // DataContext must implement IBuchungListPrintViewModel, or this cast throws
            // InvalidCastException.
            var viewModel = (IBuchungListPrintViewModel)DataContext;

            var logoMaxWidth = 0d;

            var formattedSubtitle = GetFormattedTextForHeaderText(viewModel.Subtitle.ToUpper(), headerDefaultFontSize);

            // The period sum wins over the overall sum. If both are null, no sum is measured and
            // the reserved right-hand width stays 0.
            if ((viewModel.HeaderSumZeitraum ?? viewModel.HeaderSum) is decimal headerSum)
            {
                var fomattedSum = GetFormattedTextForHeaderText(headerSum.ToString("c"), headerLargeFontSize);
                fomattedSum.SetFontWeight(FontWeights.SemiBold);
                // The right-hand column is as wide as the wider of subtitle and sum. For example,
                // a subtitle of 80 and a sum of 120 take 120 from the left text width.
                logoMaxWidth = Math.Max(formattedSubtitle.Width, fomattedSum.Width);
            }

            var maxtextWidth = maxWidth - logoMaxWidth;

            var formattedBaseObjectText = GetFormattedTextForHeaderText(viewModel.FilterBaseObjects.ToUpper(), headerDefaultFontSize);
            formattedBaseObjectText.MaxTextWidth = maxtextWidth;

            // This is a measuring call with no drawing context. It returns the height the tags
            // need when they start 5 units right of the base-object text.
            double drawTagsHeight = TagPrintHelper.DrawTags(viewModel.FilterTags, new Rect(0, 0, maxtextWidth, 0), formattedBaseObjectText.Width + 5, 12); //sizing run

            var formattedText = GetFormattedTextForHeaderText(viewModel.HeaderTitle,headerLargeFontSize);
            formattedText.SetFontWeight(FontWeights.SemiBold);
            formattedText.MaxTextWidth = maxtextWidth;
            // The tags start lower by the amount the base-object text is taller than the subtitle.
            // For example, with base text 30, subtitle 16 and tags 20, the left block is max(30,
            // 14+20) = 34, and a 24-high title makes it 58.
            headerHeight = Math.Max(formattedBaseObjectText.Height,
                Math.Max(formattedBaseObjectText.Height - formattedSubtitle.Height, 0) + drawTagsHeight)
                + formattedText.Height;

            // The page arguments are ignored, so every page gets the same header, read again from
            // DataContext when it is drawn.
            return (context, bounds, _, __) => InternalGetPrintHeader(context, bounds);
        }

        private void InternalGetPrintHeader(DrawingContext context, Rect bounds)
        {
            var viewModel = (IBuchungListPrintViewModel)DataContext;

            var logoWidth = 0d;

            var formattedSubtitle = GetFormattedTextForHeaderText(viewModel.Subtitle.ToUpper(),headerDefaultFontSize);
            // The subtitle is right-aligned at the top, with the sum placed directly beneath it.
            context.DrawText(formattedSubtitle, new Point(bounds.Right - formattedSubtitle.Width, bounds.Y));

            if ((viewModel.HeaderSumZeitraum ?? viewModel.HeaderSum) is decimal headerSum)
            {
                var fomattedSum = GetFormattedTextForHeaderText(headerSum.ToString("c"), headerLargeFontSize);
                fomattedSum.SetFontWeight(FontWeights.SemiBold);
                context.DrawText(fomattedSum, new Point(bounds.Right - fomattedSum.Width, bounds.Y + formattedSubtitle.Height));
                logoWidth = Math.Max(formattedSubtitle.Width, fomattedSum.Width);
            }

            var maxtextWidth = bounds.Width - logoWidth;

            var formattedBaseObjectText = GetFormattedTextForHeaderText(viewModel.FilterBaseObjects.ToUpper(), headerDefaultFontSize);
            formattedBaseObjectText.MaxTextWidth = maxtextWidth;

            context.DrawText(formattedBaseObjectText, bounds.TopLeft);


            // This repeats the sizing run's layout, offset into bounds and drawn with the context.
            // The tag area's height shrinks by the same shift that moves its top down.
            var height = TagPrintHelper.DrawTags(viewModel.FilterTags, new Rect(bounds.Left, bounds.Top + Math.Max(formattedBaseObjectText.Height - formattedSubtitle.Height, 0),
                maxtextWidth, bounds.Height - Math.Max(formattedBaseObjectText.Height - formattedSubtitle.Height, 0)),
                bounds.Left + formattedBaseObjectText.Width + 5, 12, context);

            var formattedText = GetFormattedTextForHeaderText(viewModel.HeaderTitle,headerLargeFontSize);
            formattedText.SetFontWeight(FontWeights.SemiBold);
            formattedText.MaxTextWidth = maxtextWidth;
            // The title goes below the taller of the base-object text and the shifted tags, which
            // matches the headerHeight reported earlier.
            context.DrawText(formattedText, new Point(bounds.X, bounds.Y + Math.Max(formattedBaseObjectText.Height, Math.Max(formattedBaseObjectText.Height - formattedSubtitle.Height, 0) + height)));
        }

        private FormattedText GetFormattedTextForHeaderText(string text, int fontSize)
        {
            // Every header text uses the current UI culture, the printer header typeface and dark
            // slate gray, with a fixed pixels-per-DIP value of 2.
            return new FormattedText(text,
                    System.Globalization.CultureInfo.CurrentUICulture,
                    FlowDirection.LeftToRight,
                    Printer.HeaderTypeface,
                    fontSize,
                    Brushes.DarkSlateGray,
                    2);
        }

        public IEnumerable<PrintOption> GetPrintOptions()
        {
            return ((IPrintable)this.List).GetPrintOptions();
        }
    }
}
