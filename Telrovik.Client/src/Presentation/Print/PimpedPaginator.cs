/*
 * Wraps the flow document's own paginator and gives it only the content area, which is the page
 * minus the margins and the header and footer heights. For each page it moves that content below
 * the top margin and the header. Header and footer are drawn into a separate visual that comes
 * first in the result, so the content lies on top of it. Setting PageSize through this paginator
 * also resizes the inner paginator's content area.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Telrovik.Client.Presentation.Print
{
    /// <summary>
    /// Paginates a flow document onto pages with margins, a header and a footer drawn by the
    /// definition's delegates (they get the page number, counted from 0, and the page count).
    /// </summary>
    internal class PimpedPaginator : DocumentPaginator
    {
        private readonly DocumentPaginator paginator;
        private readonly Definition definition;

        public PimpedPaginator(FlowDocument document, Definition definition)
        {
            this.definition = definition;
            // The inner paginator is given the content size rather than the page size, so its
            // pages leave room for the margins, header and footer.
            paginator = ((IDocumentPaginatorSource)document).DocumentPaginator;
            paginator.PageSize = definition.ContentSize;
            // An infinite column width keeps the document in a single column spanning the content
            // width.
            document.ColumnWidth = double.PositiveInfinity;
        }

        public class Definition
        {
            public Thickness Margins { get; set; }

            /// <summary>
            /// Whether the header rows of tables are printed again on following pages.
            /// </summary>
            public bool RepeatTableHeaders { get; set; }

            public double HeaderHeight { get; set; }

            public double FooterHeight { get; set; }

            public Action<DrawingContext, Rect, int, int> Header { get; set; }

            public Action<DrawingContext, Rect, int, int> Footer { get; set; }

            public Size PageSize { get; set; }

            /// <summary>
            /// Each side is kept at 1 or more. A 793.7×1122.5 page with margins of 50, a header of
            /// 40 and a footer of 30 gives 693.7×952.5.
            /// </summary>
            internal Size ContentSize => new Size(
                Math.Max(1, PageSize.Width - Margins.Left - Margins.Right),
                Math.Max(1, PageSize.Height - Margins.Top - Margins.Bottom - HeaderHeight - FooterHeight));
        }

        public override DocumentPage GetPage(int pageNumber)
        {
            // The page is fetched first, and the count is then forced if still unknown, because
            // the header and footer delegates need the total page count.
            DocumentPage page = paginator.GetPage(pageNumber);
            if (!paginator.IsPageCountValid)
                paginator.ComputePageCount();
            int pageCount = paginator.PageCount;
            Thickness margins = definition.Margins;
            double width = definition.PageSize.Width - margins.Left - margins.Right;

            var visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                // Header and footer both span the width between the side margins; the header sits
                // right under the top margin, and the footer right above the bottom margin.
                definition.Header?.Invoke(context, new Rect(margins.Left, margins.Top, width, definition.HeaderHeight), pageNumber, pageCount);
                double footerTop = definition.PageSize.Height - margins.Bottom - definition.FooterHeight;
                definition.Footer?.Invoke(context, new Rect(margins.Left, footerTop, width, definition.FooterHeight), pageNumber, pageCount);
            }

            // The page content moves right by the left margin and down by the top margin plus the
            // header height.
            var content = new ContainerVisual { Transform = new TranslateTransform(margins.Left, margins.Top + definition.HeaderHeight) };
            content.Children.Add(page.Visual);
            var result = new ContainerVisual();
            result.Children.Add(visual);
            result.Children.Add(content);
            // The reported content box is the area inside the margins, including the header and
            // footer strips.
            return new DocumentPage(result, definition.PageSize, new Rect(definition.PageSize), new Rect(margins.Left, margins.Top, width, definition.PageSize.Height - margins.Top - margins.Bottom));
        }

        public override bool IsPageCountValid => paginator.IsPageCountValid;

        public override int PageCount => paginator.PageCount;

        public override Size PageSize
        {
            get => definition.PageSize;
            set
            {
                definition.PageSize = value;
                // Changing the page size recomputes the inner content size, which can change the
                // page count.
                paginator.PageSize = definition.ContentSize;
            }
        }

        public override IDocumentPaginatorSource Source => paginator.Source;
    }
}
