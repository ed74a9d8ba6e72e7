/*
 * A view model for the print dialog that lets the user pick a printer, paper size, orientation and
 * the printable's own options, and shows an optional preview. A preview is built by asking the
 * IPrintable for a flow document sized to the printable area, then paginating it with header and
 * footer callbacks into an in-memory XPS package. Printing sends that document's paginator through
 * a PrintDialog, which holds the selected queue and print ticket. Changes to the printer, size,
 * orientation or any option regenerate the preview while it is visible. Dispose releases the
 * in-memory package.
 */
using Telrovik.Client.Common;
using Telrovik.Client.Extensions;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Printing;
using System.Printing.Interop;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;

namespace Telrovik.Client.Presentation.Print
{
    [HelpPage("Drucken")]
    [CorrespondingView(typeof(PrintWindow))]
    internal class Printer : DialogViewModel, IDisposable
    {
        /// <summary>
        /// This margin is applied on every side of the page, so the content width is the printable
        /// width minus twice this value.
        /// </summary>
        private const double padding = 50;
        private readonly IPrintable printable;
        internal const int HeaderFontSize = 32;
        internal const int HeaderSmallFontSize = 18;
        internal const int DefaultAdditionalHeaderHeight = 20;
        internal const int TableRowFontSize = 10;

        #region Print Preview

        /// <summary>
        /// These fields back the preview: a memory stream wrapped in a package that is registered
        /// in PackageStore under previewPath, so the XPS document can be opened by that URI.
        /// ClearPreview releases them.
        /// </summary>
        private MemoryStream previewMemoryStream;
        private Package previewPackage;
        private XpsDocument previewDocument;
        private const string previewPath = @"memorystream://printPreview.xps";
        private bool isPreviewShown;
        private FlowDocument flowDoc;
        private FixedDocumentSequence document;
        private PrintDevice selectedPrinter;
        /// <summary>
        /// This flag is true while OnSelectedPrinterChanged runs, so the size change that method
        /// triggers does not regenerate the preview a second time.
        /// </summary>
        private bool isSelectedPrinterChanging;
        /// <summary>
        /// These are the cached media sizes of the current queue. The cache is reset to null on a
        /// printer change so that PageMediaSizes fetches them again.
        /// </summary>
        private IList<PageMediaSize> pageMediaSizes;
        private PageMediaSize selectedSize;
        /// <summary>
        /// The dialog holds the selected print queue and print ticket, and the size, orientation
        /// and driver options all read from and write to it.
        /// </summary>
        private readonly PrintDialog printDialog = new PrintDialog();

        /// <summary>
        /// The list is built once, so each PrintDevice is created a single time. Printers whose
        /// queue cannot be opened are dropped by GetAllPrinters.
        /// </summary>
        public IEnumerable<PrintDevice> Printers { get; } = PrintDevice.GetAllPrinters().ToList();


        /// <summary>
        /// The constructor subscribes to every print option, then preselects the printer whose
        /// queue name matches the dialog's default queue, which runs OnSelectedPrinterChanged. If
        /// nothing matches, SelectedPrinter stays null and the printer options command is disabled.
        /// If two printers share that name, SingleOrDefault throws.
        /// </summary>
        public Printer(IPrintable printable)
        {
            this.printable = printable;
            ShowPrinterOptionsCommand = new RelayCommand(ShowPrinterOptions, _ => SelectedPrinter != null);
            ShowHidePreviewCommand = new RelayCommand(OnShowHidePreview);
            // A null option list from the printable is treated as empty.
            var printOptions = printable.GetPrintOptions() ?? Enumerable.Empty<PrintOption>();
            PrintOptions = printOptions.ToList();
            HasPrintOptions = PrintOptions.Any();
            foreach (var printOption in PrintOptions)
            {
                printOption.PropertyChanged += PrintOption_PropertyChanged;
            }

            SelectedPrinter = Printers.SingleOrDefault(p => p.QueueName == printDialog.PrintQueue.FullName);
        }

        /// <summary>
        /// The logo is loaded once for all instances from the service. Any failure yields a 1x1
        /// bitmap, so header drawing and spacing still have an image to measure.
        /// </summary>
        private static readonly BitmapImage headerImage = GetHeaderImage();
        internal static readonly Typeface HeaderTypeface = new Typeface("Segoe UI");

        internal static readonly FontFamily TableFontFamily = new FontFamily("Arial");

        private static BitmapImage GetHeaderImage()
        {
            try
            {
                return System.Drawing.Image.FromStream(Service.Instance.Client.GetLogo()).ToBitmapImage();
            }
            catch
            {
                return new System.Drawing.Bitmap(1, 1).ToBitmapImage();
            }
        }

        #region Preview Commands

        public ICommand ShowHidePreviewCommand { get; }

        /// <summary>
        /// Hiding the preview only clears Document, and the generated package stays until the next
        /// generation or Dispose. Showing it builds the document under a wait cursor before the
        /// flag is set.
        /// </summary>
        private void OnShowHidePreview(object parameter)
        {
            if (IsPreviewShown)
            {
                IsPreviewShown = false;
                Document = null;
            }
            else
            {
                using (new WaitCursor())
                {
                    GeneratePreview();
                    IsPreviewShown = true;
                }
            }
        }

        #endregion

        public bool IsPreviewShown
        {
            get => isPreviewShown;
            private set
            {
                if (isPreviewShown == value) return;
                isPreviewShown = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This runs after any printer, size, orientation or option change and does nothing while
        /// the preview is hidden. In that case Document is null, so DefaultAction generates the
        /// document on demand.
        /// </summary>
        private void GeneratePreviewIfShown()
        {
            if (!IsPreviewShown) return;
            using (new WaitCursor())
            {
                GeneratePreview();
            }
        }

        private void GeneratePreview()
        {
            FlowDoc = printable.GetFlowDocument(PrintOptions,new Size(printDialog.PrintableAreaWidth - padding * 2,printDialog.PrintableAreaHeight - padding * 2),SelectedOrientation);
            if (FlowDoc.Blocks.Any())
            {
                // An empty paragraph whose bottom margin equals the logo's drawn height pushes the
                // content below the logo that DrawHeader paints on page 0. For example, a 1200x300
                // logo with MaxWidth 600 is scaled down, so the margin is 300/1200*600 = 150.
                FlowDoc.Blocks.InsertBefore(FlowDoc.Blocks.FirstBlock, new Paragraph()
                {
                    Margin = new Thickness(0,0,0,headerImage.Width > MaxWidth ? headerImage.Height / headerImage.Width * MaxWidth : headerImage.Height)
                });
            }
            // The page is the full printable area, and the paginator applies the padding as
            // margins.
            FlowDoc.PageHeight = printDialog.PrintableAreaHeight;
            FlowDoc.PageWidth = printDialog.PrintableAreaWidth;
            // PackageStore rejects a second package under the same URI, so the previous one must
            // be removed before AddPackage.
            ClearPreview();
            previewMemoryStream = new MemoryStream();
            previewPackage = Package.Open(previewMemoryStream, FileMode.Create);
            PackageStore.AddPackage(new Uri(previewPath), previewPackage);
            using (previewDocument = new XpsDocument(previewPackage, CompressionOption.Normal, previewPath))
            {
                
                var writer = XpsDocument.CreateXpsDocumentWriter(previewDocument);
                //first measure the height of the header
                var formattedText = new FormattedText((string)FlowDoc.Tag, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, HeaderTypeface, HeaderFontSize, Brushes.Black, 2) {MaxTextWidth = MaxWidth};
                // A printable with its own header reports that header's height through the out
                // parameter. Otherwise the title height plus DefaultAdditionalHeaderHeight is
                // used.
                if (printable.GetPrintHeader(FlowDoc, MaxWidth, out var headerHeight) == null)
                {
                    headerHeight = formattedText.Height + DefaultAdditionalHeaderHeight;
                }
                // DrawHeader and DrawFooter are passed as callbacks that receive a page index and
                // the total page count.
                writer.Write(new PimpedPaginator(FlowDoc,new PimpedPaginator.Definition()
                {
                    Margins = new Thickness(padding),
                    RepeatTableHeaders = printable.RepeatTableHeaders,
                    HeaderHeight = headerHeight,
                    Header = DrawHeader,
                    Footer = DrawFooter,
                    FooterHeight = 10,
                    PageSize = new Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight),
                }));
                Document = previewDocument.GetFixedDocumentSequence();
            }
        }

        /// <summary>
        /// This is the width available to content and the header; for example, a printable width of
        /// 794 gives 794 - 100 = 694.
        /// </summary>
        private double MaxWidth => printDialog.PrintableAreaWidth - 2 * padding;

        /// <summary>
        /// This closes the XPS document, unregisters the package URI so a later GeneratePreview can
        /// register it again, and then closes the package and the stream.
        /// </summary>
        private void ClearPreview()
        {
            if (previewDocument != null)
            {
                previewDocument.Close();
                previewDocument = null;
            }
            if (previewPackage != null)
            {
                PackageStore.RemovePackage(new Uri(previewPath));
                previewPackage.Close();
                previewPackage = null;
            }
            if(previewMemoryStream != null)
            {
                previewMemoryStream.Close();
                previewMemoryStream.Dispose();
                previewPackage = null;
            }
        }

        public FlowDocument FlowDoc
        {
            get => flowDoc;
            private set
            {
                if (Equals(flowDoc, value)) return;
                flowDoc = value;
                OnPropertyChanged();
            }
        }

        public FixedDocumentSequence Document
        {
            get => document;
            set
            {
                if (Equals(document, value)) return;
                document = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Printing uses the current Document and generates it first if the preview was never
        /// shown. The job name is the title with a prefix, or a fixed name when Prefix returns
        /// null. Any exception shows an error dialog and keeps the window open, and only success
        /// sets DialogResult and closes it.
        /// </summary>
        protected override void DefaultAction(object parameter)
        {
            try
            {
                if (Document == null)
                {
                    using (new WaitCursor())
                    {
                        GeneratePreview();
                    }
                }
                printDialog.PrintDocument(Document.DocumentPaginator, ((string)FlowDoc.Tag).Prefix("telroVik - ") ?? "telroVik-Dokument");
            }
            catch (Exception)
            {
                new TaskDialog
                {
                    Caption = "Drucken",
                    InstructionText = "Beim Drucken ist ein Fehler aufgetreten",
                    Icon = TaskDialogStandardIcon.Error
                }.ShowModal();
                return;
            }
            DialogResult = true;
            CloseAction();
        }

        public void Dispose()
        {
            // This frees the in-memory preview package and its stream.
            ClearPreview();
        }

        #endregion

        /// <summary>
        /// The page index is zero-based. Page 0 draws the logo first, and the custom header or
        /// title below it is shifted down by the logo's height plus DefaultAdditionalHeaderHeight.
        /// Later pages draw at the top of the bounds.
        /// </summary>
        public void DrawHeader(DrawingContext context, Rect bounds, int page, int totalPages)
        {
            double additionalHeight = 0;
            if (page == 0)
            {
                DrawLogo(context, bounds, out var imageHeight);
                additionalHeight = imageHeight + DefaultAdditionalHeaderHeight;
            }
            // The height out value is discarded here because GeneratePreview already used it to
            // size the header area.
            var header = printable.GetPrintHeader(FlowDoc, printDialog.PrintableAreaWidth - 2 * padding, out var _);
            if (header != null)
            {
                header(context, new Rect(bounds.X,bounds.Y + additionalHeight, bounds.Width,bounds.Height), page, totalPages);
            }
            else
            {
                var formattedText = new FormattedText((string)FlowDoc.Tag, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, HeaderTypeface, HeaderFontSize, Brushes.DarkSlateGray, 2) {MaxTextWidth = bounds.Width};
                context.DrawText(formattedText, new Point(bounds.TopLeft.X, bounds.TopLeft.Y + additionalHeight));
            }
        }

        /// <summary>
        /// The logo is scaled down proportionally to fit bounds.Width but never scaled up, and
        /// realHeight reports the drawn height. For example, an 800x200 logo in 600-wide bounds is
        /// drawn at 600x150.
        /// </summary>
        private void DrawLogo(DrawingContext context,Rect bounds, out double realHeight)
        {
            if (headerImage.Width > bounds.Width)
            {
                realHeight = headerImage.Height / headerImage.Width * bounds.Width;
                context.DrawImage(headerImage, new Rect(bounds.X,bounds.Y, bounds.Width, realHeight));
            }
            else
            {
                realHeight = headerImage.Height;
                context.DrawImage(headerImage, new Rect(bounds.X, bounds.Y, headerImage.Width, headerImage.Height));
            }
        }
        /// <summary>
        /// One line is drawn: the printable's footer text, or today's short date, on the left; the
        /// string of GlobalResources.CurrentPerson centred; and a one-based counter such as "Seite
        /// 3/7" right-aligned.
        /// </summary>
        public void DrawFooter(DrawingContext context, Rect bounds, int page, int totalPages)
        {
            var footer = printable as IPrintableFooter;
            string footerString;
            if (footer == null)
            {
                footerString = DateTime.Now.ToShortDateString();
            }
            else
            {
                footerString = footer.GetPrintFooter();
            }
            string copyrightString = GlobalResources.CurrentPerson.ToString();
            Typeface typeFace = new Typeface("Arial");
            var footerText = new FormattedText(footerString, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, typeFace, TableRowFontSize, Brushes.Black, 2);
            var copyrightText = new FormattedText(copyrightString, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, typeFace, TableRowFontSize, Brushes.Black, 2);
            var pageText = new FormattedText($"Seite {page+1}/{totalPages}", CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, typeFace, TableRowFontSize, Brushes.Black, 2);
            // Text is anchored at its top-left corner, so drawing at bounds.Bottom places the line
            // just below the footer bounds.
            context.DrawText(footerText, bounds.BottomLeft);
            // For centring, with bounds from 50 to 744 (width 694) and text 100 wide, x = (694 -
            // 100) / 2 + 50 = 347.
            context.DrawText(copyrightText, new Point((bounds.Width - copyrightText.Width) / 2 + bounds.Left, bounds.Bottom));
            context.DrawText(pageText, new Point(bounds.Right - pageText.Width, bounds.Bottom));
        }

        #region Printer Selection

        public PrintDevice SelectedPrinter
        {
            get => selectedPrinter;
            set
            {
                // The queue switch in OnSelectedPrinterChanged happens before PropertyChanged
                // fires, so bindings reacting to the change read the new queue's capabilities.
                if (Equals(selectedPrinter, value)) return;
                selectedPrinter = value;
                OnSelectedPrinterChanged();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This switches the dialog to the new queue, drops the cached sizes and notifies the
        /// queue-dependent properties. It then picks a size valid for the new queue and regenerates
        /// the preview once, with the flag stopping the size setter from regenerating it too.
        /// </summary>
        private void OnSelectedPrinterChanged()
        {
            try
            {
                isSelectedPrinterChanging = true;
                printDialog.PrintQueue = SelectedPrinter.Queue;
                pageMediaSizes = null;
                OnPropertyChanged(nameof(Orientations), nameof(SelectedOrientation),
                    nameof(PageMediaSizes));
                RefreshSelectedSize();
                GeneratePreviewIfShown();
            }
            finally
            {
                isSelectedPrinterChanging = false;
            }
        }

        #endregion

        #region Printer Options

        public ICommand ShowPrinterOptionsCommand { get; }
        /// <summary>
        /// This opens the driver's properties dialog, owned by the main window, on a DEVMODE
        /// converted from the current ticket. The buffer is pinned with fixed so the native call
        /// edits it in place. A negative result shows an error, 1 (IDOK) converts the edited
        /// DEVMODE back into the ticket, and any other result, such as cancel, leaves the ticket
        /// unchanged.
        /// </summary>
        private void ShowPrinterOptions(object parameter)
        {
            using (var converter = new PrintTicketConverter(SelectedPrinter.QueueName, PrintTicketConverter.MaxPrintSchemaVersion))
            {
                unsafe
                {
                    var handle = new WindowInteropHelper(Application.Current.MainWindow).Handle;
                    var devModeUser = converter.ConvertPrintTicketToDevMode(printDialog.PrintTicket, BaseDevModeType.UserDefault);
                    fixed (byte* buffer = devModeUser)
                    {
                        IntPtr pDevModeUser = new IntPtr(buffer);
                        var hr = NativeMethods.DocumentProperties(handle, IntPtr.Zero, SelectedPrinter.QueueName, pDevModeUser,
                            pDevModeUser, DM_OUT_BUFFER);
                        if (hr < 0)
                        {
                            new TaskDialog
                            {
                                Caption = "Druckereigenschaften",
                                InstructionText = "Die Druckereigenschaften konnten nicht geöffnet werden",
                                Icon = TaskDialogStandardIcon.Error
                            }.Show();
                            return;
                        } else if (hr == 1)
                        {
                            printDialog.PrintTicket = converter.ConvertDevModeToPrintTicket(devModeUser);
                            OnPrinterOptionsChanged();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The driver dialog may have changed the orientation or paper size in the ticket, so both
        /// are read again.
        /// </summary>
        private void OnPrinterOptionsChanged()
        {
            OnPropertyChanged(nameof(SelectedOrientation));
            RefreshSelectedSize();
        }
        /// <summary>
        /// These are the Win32 DocumentProperties mode flags DM_IN_BUFFER (8) | DM_IN_PROMPT (4) |
        /// DM_OUT_BUFFER (2) = 14: read the passed DEVMODE, prompt the user and write the result
        /// back.
        /// </summary>
        private const int DM_OUT_BUFFER = 14;

        #endregion

        #region Printer Size

        /// <summary>
        /// The sizes are fetched lazily from the current queue's capabilities and cached until the
        /// printer changes.
        /// </summary>
        public IEnumerable<PageMediaSize> PageMediaSizes => pageMediaSizes ?? (pageMediaSizes = printDialog.PrintQueue.GetPrintCapabilities().PageMediaSizeCapability);

        public PageMediaSize SelectedSize
        {
            get => selectedSize;
            set
            {
                if (Equals(selectedSize, value)) return;
                selectedSize = value;
                OnSelectedSizeChanged();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The ticket must carry the size before any preview is generated. During a printer change,
        /// OnSelectedPrinterChanged regenerates the preview instead.
        /// </summary>
        private void OnSelectedSizeChanged()
        {
            printDialog.PrintTicket.PageMediaSize = SelectedSize;
            if (!isSelectedPrinterChanging)
            {
                GeneratePreviewIfShown();
            }
        }

        /// <summary>
        /// The size is chosen in this order: the capability named like the ticket's size (or the
        /// queue default's, when the ticket has none), then ISO A4, then the first capability.
        /// SingleOrDefault throws if a name appears twice.
        /// </summary>
        private void RefreshSelectedSize()
        {
            var printerTicketSize = printDialog.PrintTicket.PageMediaSize;
            var defaultTicketSize = printDialog.PrintQueue.DefaultPrintTicket.PageMediaSize;
            SelectedSize = PageMediaSizes.SingleOrDefault(p => p.PageMediaSizeName == (printerTicketSize ?? defaultTicketSize)?.PageMediaSizeName) ?? PageMediaSizes.SingleOrDefault(p => p.PageMediaSizeName == PageMediaSizeName.ISOA4) ?? PageMediaSizes.FirstOrDefault();
        }
    
        #endregion

        #region Orientation 
        /// <summary>
        /// This is queried from the current queue on each read rather than cached like
        /// PageMediaSizes.
        /// </summary>
        public IEnumerable<PageOrientation> Orientations => printDialog.PrintQueue.GetPrintCapabilities().PageOrientationCapability;

        /// <summary>
        /// The orientation lives in the print ticket, and a ticket without one reads as Portrait.
        /// Setting Portrait on such a ticket is therefore skipped as unchanged.
        /// </summary>
        public PageOrientation SelectedOrientation
        {
            get =>printDialog.PrintTicket.PageOrientation ?? PageOrientation.Portrait;
            set
            {
                if (SelectedOrientation == value) return;
                printDialog.PrintTicket.PageOrientation = value;
                OnPropertyChanged();
                GeneratePreviewIfShown();
            }
        }

        #endregion

        #region PrintOptions

        public IEnumerable<PrintOption> PrintOptions { get; }
        public bool HasPrintOptions { get; }

        /// <summary>
        /// Any property change on any option, whatever its name, regenerates a visible preview.
        /// </summary>
        private void PrintOption_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.GeneratePreviewIfShown();
        }

        #endregion

        /// <summary>
        /// This wraps one installed printer's queue and derives status text and state flags for the
        /// printer list.
        /// </summary>
        public class PrintDevice: ViewModel, IDisposable
        {
            public PrintDevice(string printerName)
            {
                QueueName = printerName;
                Queue = GetPrintServer(printerName).GetPrintQueue(printerName);
            }

            /// <summary>
            /// A network name such as \\srv01\Laser has its leading backslashes trimmed, and the
            /// text up to the next backslash becomes the server, giving \\srv01. Local names use
            /// the local print server.
            /// </summary>
            private PrintServer GetPrintServer(string printerName)
            {
                if (printerName.StartsWith(@"\"))
                {
                    var s = printerName.TrimStart('\\');
                    return new PrintServer(@"\\" + s.Substring(0, s.IndexOf('\\')), PrintSystemDesiredAccess.EnumerateServer);
                }
                else
                {
                    return new PrintServer(PrintSystemDesiredAccess.EnumerateServer);
                }
            }

            public string Name => Queue.Name;
            public string Location => Queue.Location;
            public PrintQueue Queue { get; }
            public string QueueName { get; }

            /// <summary>
            /// The status is comma-separated: one availability word (not available, offline,
            /// paused, else ready), then each active problem and the queue comment, each trimmed
            /// and skipped when blank.
            /// </summary>
            public string Description
            {
                get
                {
                    List<string> list = new List<string>();
                    if (Queue.IsNotAvailable)
                        AddToListIfNotNullOrWhiteSpace("Nicht verfügbar", true);
                    else if (Queue.IsOffline)
                        AddToListIfNotNullOrWhiteSpace("Offline", true);
                    else if (Queue.IsPaused)
                        AddToListIfNotNullOrWhiteSpace("Angehalten", true);
                    else
                        AddToListIfNotNullOrWhiteSpace("Bereit", true);
                    AddToListIfNotNullOrWhiteSpace("Papierproblem", Queue.HasPaperProblem);
                    AddToListIfNotNullOrWhiteSpace("Kein Toner", !Queue.HasToner);
                    AddToListIfNotNullOrWhiteSpace("Wenig Toner", Queue.IsTonerLow);
                    AddToListIfNotNullOrWhiteSpace("Fach offen", Queue.IsDoorOpened);
                    AddToListIfNotNullOrWhiteSpace("Kein Papier", Queue.IsOutOfPaper);
                    AddToListIfNotNullOrWhiteSpace("Ausgabefach voll", Queue.IsOutputBinFull);
                    AddToListIfNotNullOrWhiteSpace("Papierstau", Queue.IsPaperJammed);
                    AddToListIfNotNullOrWhiteSpace(Queue.Comment, true);
                    return string.Join(", ", list);

                    void AddToListIfNotNullOrWhiteSpace(string text, bool predicate = true)
                    {
                        if (predicate && !String.IsNullOrWhiteSpace(text))
                        {
                            list.Add(text.Trim());
                        }
                    }
                }
            }

            /// <summary>
            /// These flag groups are independent, so a printer can be in the warning, paused, error
            /// and unavailable states at the same time.
            /// </summary>
            public bool IsInWarningState => Queue.HasPaperProblem || Queue.IsOutputBinFull || Queue.IsTonerLow;
            public bool IsInPausedState => Queue.IsPaused;
            public bool IsInErrorState => Queue.NeedUserIntervention || Queue.IsPaperJammed || Queue.IsDoorOpened || Queue.IsOutOfPaper || !Queue.HasToner;
            public bool IsNotAvailable => Queue.IsNotAvailable || Queue.IsOffline;

            /// <summary>
            /// Installed printer names are enumerated, and a printer whose server or queue cannot
            /// be opened is dropped rather than failing the whole list. The query is lazy, so each
            /// enumeration creates new PrintDevice objects.
            /// </summary>
            public static IEnumerable<PrintDevice> GetAllPrinters()
            {
                return PrinterSettings.InstalledPrinters.OfType<string>().Select(s =>
                {
                    try
                    {
                        return new PrintDevice(s);
                    }
                    catch
                    {
                        return null;
                    }
                }).Where(p => p != null);
            }

            /// <summary>
            /// Disposing the device releases its wrapped print queue.
            /// </summary>
            public void Dispose()
            {
                Queue.Dispose();
            }
        }
    }
}
