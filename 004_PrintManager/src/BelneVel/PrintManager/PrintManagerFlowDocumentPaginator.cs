/*
 * Joins every document marked for printing in the print manager's tree into one WPF paginated job.
 * Update lays each FlowDocument out to the selected printer's page size. It then assigns global
 * page indices, first to all non-appendix documents in tree order and then to each appendix.
 * GetPage maps a global index back to its source page and can draw a header and footer frame on
 * top. Print sends the job through a WPF PrintDialog, and PrintPreview writes it to an in-memory
 * XPS package and shows it in a modal preview. Both set PageSize and the timestamp before Update,
 * because the layout and the footers depend on them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;

namespace BelneVel.PrintManager
{
    internal class PrintManagerFlowDocumentPaginator : DocumentPaginator
    {
        private readonly PrintManagerComponent printManager;
        /// <summary>
        /// Maps each global page index to the document that supplies that page.
        /// </summary>
        private Dictionary<int, PrintManagerDocument> documents;
        /// <summary>
        /// Count of pages from non-appendix documents. These pages take global indices 0 to this
        /// count minus one.
        /// </summary>
        private int mainDocumentPageCount;
        private int pageCount;
        /// <summary>
        /// Filled only for appendix pages: the total page count of the appendix the page belongs
        /// to.
        /// </summary>
        private Dictionary<int, int> pageCounts;
        /// <summary>
        /// Maps each global page index to the page index inside its own document.
        /// </summary>
        private Dictionary<int, int> pageNumbers;
        private Size pageSize;
        /// <summary>
        /// Captured once per run, so every footer shows the same moment.
        /// </summary>
        private DateTime printDateTime;

        internal PrintManagerFlowDocumentPaginator(PrintManagerComponent printManager)
        {
            this.printManager = printManager;
        }

        /// <summary>
        /// Always reported valid, because Update counts all pages before any page is requested.
        /// </summary>
        public override bool IsPageCountValid => true;

        public override int PageCount => pageCount;

        /// <summary>
        /// The setter only stores the size. Documents are resized only when Update runs afterwards.
        /// </summary>
        public override Size PageSize
        {
            get { return pageSize; }
            set
            {
                if (pageSize != value)
                {
                    pageSize = value;
                }
            }
        }

        /// <summary>
        /// The document that supplies global page 0, or null when no pages were collected.
        /// </summary>
        public override IDocumentPaginatorSource Source => documents.Count == 0 ? null : documents[0].Document;

        /// <summary>
        /// Looks up the owning document and its local page, then wraps that page's visual in a
        /// container. The header and footer visual is added after it, so it draws on top. The
        /// result uses the combined PageSize with empty bleed and content boxes.
        /// </summary>
        public override DocumentPage GetPage(int pageNumber)
        {
            var printManagerFlowDocument = documents[pageNumber];

            var documentPage = ((IDocumentPaginatorSource)printManagerFlowDocument.Document).DocumentPaginator.GetPage(pageNumbers[pageNumber]);
            var containerVisual = new ContainerVisual();
            containerVisual.Children.Add(documentPage.Visual);

            if (printManagerFlowDocument.PrintHeaderAndFooter)
            {
                var drawingVisual = new DrawingVisual();
                using (var drawingContext = drawingVisual.RenderOpen())
                {
                    var flowDocument = printManagerFlowDocument.Document;

                    Typeface arial = new Typeface("Arial");

                    //Header
                    drawingContext.DrawRectangle(null, new Pen(Brushes.Black, 1), new Rect(flowDocument.PagePadding.Left, MillimeterToPixel(15), flowDocument.PageWidth - flowDocument.PagePadding.Left - flowDocument.PagePadding.Right, MillimeterToPixel(10)));

                    var titleText = new FormattedText(printManagerFlowDocument.Title, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, arial, PointToPixel(8), Brushes.Black) { TextAlignment = TextAlignment.Left };
                    // The rows at 18.33 and 21.66 mm sit at one and two thirds of the 15 to 25 mm
                    // frame. Subtracting half the text height centres each line on its row.
                    drawingContext.DrawText(titleText, new Point((flowDocument.PagePadding.Left) + MillimeterToPixel(2), MillimeterToPixel(18.33) - titleText.Height / 2));

                    var fileNameText = new FormattedText(printManager.ObjectStore.Solution.Name, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, arial, PointToPixel(8), Brushes.Black) { TextAlignment = TextAlignment.Left };
                    drawingContext.DrawText(fileNameText, new Point((flowDocument.PagePadding.Left) + MillimeterToPixel(2), MillimeterToPixel(21.66) - fileNameText.Height / 2));

                    var workVisualText = new FormattedText("WorkVisual", CultureInfo.CurrentCulture, FlowDirection.LeftToRight, arial, PointToPixel(8), Brushes.Black) { TextAlignment = TextAlignment.Right };
                    // Right-aligned text takes its x as its right edge. Ending it 10 mm inside the
                    // padding leaves room for the 8 mm image placed 9 mm in, which spans 16 to 24
                    // mm and so is centred in the frame.
                    drawingContext.DrawText(workVisualText, new Point(flowDocument.PageWidth - flowDocument.PagePadding.Right - MillimeterToPixel(10), MillimeterToPixel(18.33) - workVisualText.Height / 2));

                    var logoImage = new BitmapImage(new Uri("pack://application:,,,/BelneVel.PrintManager;component/Images/wvApp.bmp"));
                    drawingContext.DrawImage(logoImage, new Rect(flowDocument.PageWidth - flowDocument.PagePadding.Right - MillimeterToPixel(9), MillimeterToPixel(16), MillimeterToPixel(8), MillimeterToPixel(8)));

                    //Footer
                    drawingContext.DrawRectangle(null, new Pen(Brushes.Black, 1), new Rect(flowDocument.PagePadding.Left, flowDocument.PageHeight - flowDocument.PagePadding.Bottom + MillimeterToPixel(2.5), flowDocument.PageWidth - flowDocument.PagePadding.Left - flowDocument.PagePadding.Right, MillimeterToPixel(15)));
                    // The two vertical lines at one quarter and three quarters of the content
                    // width split the footer into a left cell, a middle cell and a right cell.
                    drawingContext.DrawLine(new Pen(Brushes.Black, 1), new Point(flowDocument.PagePadding.Left + (flowDocument.PageWidth - flowDocument.PagePadding.Left - flowDocument.PagePadding.Right) / 4, flowDocument.PageHeight - flowDocument.PagePadding.Bottom + MillimeterToPixel(2.5)), new Point(flowDocument.PagePadding.Left + (flowDocument.PageWidth - flowDocument.PagePadding.Left - flowDocument.PagePadding.Right) / 4, flowDocument.PageHeight - flowDocument.PagePadding.Bottom + MillimeterToPixel(17.5)));
                    drawingContext.DrawLine(new Pen(Brushes.Black, 1), new Point(flowDocument.PageWidth - flowDocument.PagePadding.Right - (flowDocument.PageWidth - flowDocument.PagePadding.Left - flowDocument.PagePadding.Right) / 4, flowDocument.PageHeight - flowDocument.PagePadding.Bottom + MillimeterToPixel(2.5)), new Point(flowDocument.PageWidth - flowDocument.PagePadding.Right - (flowDocument.PageWidth - flowDocument.PagePadding.Left - flowDocument.PagePadding.Right) / 4, flowDocument.PageHeight - flowDocument.PagePadding.Bottom + MillimeterToPixel(17.5)));

                    var labelPageText = new FormattedText(printManager.Resources.Strings["Page"], CultureInfo.CurrentCulture, FlowDirection.LeftToRight, arial, PointToPixel(8), Brushes.Black) { TextAlignment = TextAlignment.Center };
                    // Text centred at one eighth of the content width from the right edge lands in
                    // the middle of the right quarter cell. Labels sit on the 7.5 mm row and
                    // values on the 12.5 mm row.
                    drawingContext.DrawText(labelPageText, new Point(flowDocument.PageWidth - flowDocument.PagePadding.Right - (flowDocument.PageWidth - flowDocument.PagePadding.Left - flowDocument.PagePadding.Right) / 8, flowDocument.PageHeight - flowDocument.PagePadding.Bottom + MillimeterToPixel(7.5) - labelPageText.Height / 2));

                    int pageNumberLocalized;
                    int pageCountLocalized;
                    // Appendix pages are numbered within their own appendix, and main pages across
                    // the whole main block. Example: main documents of 3 and 2 pages followed by a
                    // 4-page appendix give global indices 0 to 4 and 5 to 8. Index 6 prints 2 / 4,
                    // and index 4 prints 5 / 5.
                    if (printManagerFlowDocument.IsAppendix)
                    {
                        pageNumberLocalized = pageNumbers[pageNumber] + 1;
                        pageCountLocalized = pageCounts[pageNumber];
                    }
                    else
                    {
                        pageNumberLocalized = pageNumber + 1;
                        pageCountLocalized = mainDocumentPageCount;
                    }

                    var pageText = new FormattedText(string.Format("{0} / {1}", pageNumberLocalized, pageCountLocalized), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, arial, PointToPixel(8), Brushes.Black) { TextAlignment = TextAlignment.Center };
                    drawingContext.DrawText(pageText, new Point(flowDocument.PageWidth - flowDocument.PagePadding.Right - (flowDocument.PageWidth - flowDocument.PagePadding.Left - flowDocument.PagePadding.Right) / 8, flowDocument.PageHeight - flowDocument.PagePadding.Bottom + MillimeterToPixel(12.5) - pageText.Height / 2));

                    var labelPrintDateText = new FormattedText(printManager.Resources.Strings["PrintDateTime"], CultureInfo.CurrentCulture, FlowDirection.LeftToRight, arial, PointToPixel(8), Brushes.Black) { TextAlignment = TextAlignment.Center };
                    drawingContext.DrawText(labelPrintDateText, new Point((flowDocument.PagePadding.Left) + (flowDocument.PageWidth - flowDocument.PagePadding.Left - flowDocument.PagePadding.Right) / 8, flowDocument.PageHeight - flowDocument.PagePadding.Bottom + MillimeterToPixel(7.5) - labelPrintDateText.Height / 2));

                    var dateText = new FormattedText(printDateTime.ToShortDateString(), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, arial, PointToPixel(8), Brushes.Black) { TextAlignment = TextAlignment.Center };
                    // Date and time share the left quarter cell, centred at 1/16 and 3/16 of the
                    // content width, which are the middles of its two halves.
                    drawingContext.DrawText(dateText, new Point((flowDocument.PagePadding.Left) + (flowDocument.PageWidth - flowDocument.PagePadding.Left - flowDocument.PagePadding.Right) / 16, flowDocument.PageHeight - flowDocument.PagePadding.Bottom + MillimeterToPixel(12.5) - dateText.Height / 2));

                    var timeText = new FormattedText(printDateTime.ToLongTimeString(), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, arial, PointToPixel(8), Brushes.Black) { TextAlignment = TextAlignment.Center };
                    drawingContext.DrawText(timeText, new Point((flowDocument.PagePadding.Left) + (flowDocument.PageWidth - flowDocument.PagePadding.Left - flowDocument.PagePadding.Right) * 3 / 16, flowDocument.PageHeight - flowDocument.PagePadding.Bottom + MillimeterToPixel(12.5) - timeText.Height / 2));

                    var fullFilePathText = new FormattedText(printManagerFlowDocument.Path, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, arial, PointToPixel(8), Brushes.Black) { TextAlignment = TextAlignment.Left };
                    // The document path is drawn without centring at 19.5 mm, just below the
                    // footer frame's bottom edge at 17.5 mm.
                    drawingContext.DrawText(fullFilePathText, new Point(flowDocument.PagePadding.Left, flowDocument.PageHeight - flowDocument.PagePadding.Bottom + MillimeterToPixel(19.5)));
                }

                containerVisual.Children.Add(drawingVisual);
            }

            return new DocumentPage(containerVisual, PageSize, Rect.Empty, Rect.Empty);
        }

        /// <summary>
        /// Makes the document a single column that fills the dialog's printable area, since the
        /// column width equals the page width and the gap is zero.
        /// </summary>
        public static void ApplySettingsToFlowDocument(PrintDialog printDialog, FlowDocument flowDocument)
        {
            flowDocument.ColumnGap = 0;
            flowDocument.ColumnWidth = printDialog.PrintableAreaWidth;
            flowDocument.PageHeight = printDialog.PrintableAreaHeight;
            flowDocument.PageWidth = printDialog.PrintableAreaWidth;
        }

        internal void PrintPreview()
        {
            if (!printManager.CanPrint)
            {
                return;
            }

            // Printer, ticket, page size and timestamp are set up as in Print. PageSize must be
            // set before Update, because UpdateDocument copies it into every FlowDocument.
            var printDialog = new PrintDialog();
            printDialog.PrintQueue = printManager.SelectedPrinter;
            printDialog.PrintTicket = printManager.SelectedPrinter.UserPrintTicket;
            PageSize = printManager.SelectedPrinter.UserPrintTicket.GetPageSize();
            printDateTime = DateTime.Now;
            Update();

            var package = Package.Open(new MemoryStream(), FileMode.Create, FileAccess.ReadWrite);
            Uri documentUri = new Uri("pack://printpreview.xps");
            // Removing first clears any package still registered under this fixed URI, because
            // AddPackage needs the URI to be free.
            PackageStore.RemovePackage(documentUri);
            PackageStore.AddPackage(documentUri, package);
            XpsDocument xpsDocument = new XpsDocument(package, CompressionOption.SuperFast, documentUri.ToString());
            // Pages are written only when at least one page was collected.
            if (PageCount != 0)
            {
                XpsDocument.CreateXpsDocumentWriter(xpsDocument).Write(this, printManager.SelectedPrinter.UserPrintTicket);
            }
            var viewModel = new PrintPreviewViewModel(xpsDocument.GetFixedDocumentSequence(), printManager);
            var printPreview = new Dialog.PrintPreview(viewModel);
            printPreview.ShowDialog();
            // The package is closed and unregistered only after the modal preview returns, because
            // the viewer reads pages from it while open.
            xpsDocument.Close();
            PackageStore.RemovePackage(documentUri);
        }

        internal void Print()
        {
            if (!printManager.CanPrint)
            {
                return;
            }

            var printDialog = new PrintDialog();
            printDialog.PrintQueue = printManager.SelectedPrinter;
            printDialog.PrintTicket = printManager.SelectedPrinter.UserPrintTicket;
            PageSize = printManager.SelectedPrinter.UserPrintTicket.GetPageSize();
            printDateTime = DateTime.Now;
            Update();

            if (PageCount != 0)
            {
                // The job description combines a fixed label with the solution name. Nothing is
                // sent when no page was collected.
                printDialog.PrintDocument(this, "WorkVisual - " + printManager.ObjectStore.Solution.Name);
            }
        }

        /// <summary>
        /// Converts millimetres to WPF device-independent units at 96 per inch: 10 mm × 96 / 25.4 ≈
        /// 37.8.
        /// </summary>
        private static double MillimeterToPixel(double millimeter)
        {
            return millimeter * 96 / 25.4;
        }

        /// <summary>
        /// Converts points at 72 per inch to units at 96 per inch: 8 pt ≈ 10.67.
        /// </summary>
        private static double PointToPixel(double point)
        {
            return point * (96d / 72d);
        }

        /// <summary>
        /// Resets all counters and maps before each run, so pages from an earlier layout never
        /// remain.
        /// </summary>
        private void Update()
        {
            pageCount = 0;
            mainDocumentPageCount = 0;
            documents = new Dictionary<int, PrintManagerDocument>();
            pageNumbers = new Dictionary<int, int>();
            pageCounts = new Dictionary<int, int>();

            Update(printManager.Documents);
        }

        private void Update(List<PrintManagerDocument> updateDocuments)
        {
            // Layout runs first so page counts come from the final size. Main pages are then
            // numbered from 0, and pageCount is set to their total so appendix pages follow after
            // them.
            UpdateDocument(updateDocuments);
            UpdateMainDocument(updateDocuments);
            pageCount = mainDocumentPageCount;
            UpdateAppendix(updateDocuments);
        }

        /// <summary>
        /// Walks the tree depth first, parent before children, and appends every page of each
        /// printable appendix under the next global index. It descends into children even when the
        /// parent itself is not printed. A document whose Print is null is skipped but its children
        /// are still visited.
        /// </summary>
        private void UpdateAppendix(IEnumerable<PrintManagerDocument> updateDocuments)
        {
            foreach (var printManagerDocument in updateDocuments)
            {
                if (printManagerDocument.Print.HasValue)
                {
                    if (printManagerDocument.Print.Value && printManagerDocument.Document != null && printManagerDocument.IsAppendix)
                    {
                        var document = (IDocumentPaginatorSource)printManagerDocument.Document;

                        document.DocumentPaginator.ComputePageCount();
                        var pageCount = document.DocumentPaginator.PageCount;

                        for (var i = 0; i < pageCount; i++)
                        {
                            pageNumbers.Add(this.pageCount, i);
                            pageCounts.Add(this.pageCount, pageCount);
                            documents.Add(this.pageCount, printManagerDocument);
                            this.pageCount++;
                        }
                    }
                }

                UpdateAppendix(printManagerDocument.Documents);
            }
        }

        /// <summary>
        /// A document counts as printable only when Print is true. A missing FlowDocument is first
        /// requested from PrintOperations and is laid out only if one then exists.
        /// </summary>
        private void UpdateDocument(IEnumerable<PrintManagerDocument> upateDocuments)
        {
            foreach (var printManagerDocument in upateDocuments)
            {
                var print = printManagerDocument.Print.HasValue && printManagerDocument.Print.Value;
                if (print && (printManagerDocument.Document == null))
                {
                    printManagerDocument.PrintOperations?.InitializeDocument();
                }

                if (print && printManagerDocument.Document != null)
                {
                    var document = printManagerDocument.Document;

                    document.PageWidth = PageSize.Width;
                    document.PageHeight = PageSize.Height;
                    if (printManagerDocument.PrintHeaderAndFooter)
                    {
                        // The 27.5 mm top and 37.5 mm bottom padding leave room for the header and
                        // footer frames drawn in GetPage. Without them the page is used edge to
                        // edge.
                        document.PagePadding = new Thickness(MillimeterToPixel(15), MillimeterToPixel(27.5), MillimeterToPixel(15), MillimeterToPixel(37.5));
                    }
                    else
                    {
                        document.PagePadding = new Thickness(0);
                    }
                    document.ColumnGap = 0;
                    // The column width equals the full content width, so each document lays out as
                    // one column.
                    document.ColumnWidth = document.PageWidth - document.ColumnGap - document.PagePadding.Left - document.PagePadding.Right;
                    ((IDocumentPaginatorSource)document).DocumentPaginator.PageSize = PageSize;
                }

                UpdateDocument(printManagerDocument.Documents);
            }
        }

        /// <summary>
        /// Same depth-first traversal as UpdateAppendix, but it collects only non-appendix
        /// documents and numbers their pages from 0.
        /// </summary>
        private void UpdateMainDocument(IEnumerable<PrintManagerDocument> updateDocuments)
        {
            foreach (var printManagerDocument in updateDocuments)
            {
                if (printManagerDocument.Print.HasValue)
                {
                    if (printManagerDocument.Print.Value && printManagerDocument.Document != null && !printManagerDocument.IsAppendix)
                    {

                        var document = (IDocumentPaginatorSource)printManagerDocument.Document;

                        document.DocumentPaginator.ComputePageCount();
                        var pageCount = document.DocumentPaginator.PageCount;

                        for (var i = 0; i < pageCount; i++)
                        {
                            pageNumbers.Add(mainDocumentPageCount, i);
                            documents.Add(mainDocumentPageCount, printManagerDocument);
                            mainDocumentPageCount++;
                        }
                    }
                }

                UpdateMainDocument(printManagerDocument.Documents);
            }
        }
    }
}
