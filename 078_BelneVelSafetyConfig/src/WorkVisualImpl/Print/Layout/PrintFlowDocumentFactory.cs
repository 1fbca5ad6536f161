/*
 * Turns a flat sequence of print items into a WPF FlowDocument. Create walks the items in order
 * and packs them into two-column tables, starting a new table at each caption, while main captions
 * become bold standalone paragraphs. After the items it always appends a closing declaration block
 * from CreateDeclarationBlock, which adds three signature templates through
 * AddSignatureTemplateToRows. The resource accessor given to the constructor supplies the
 * translated labels for that closing block. All sizes are written in points and converted with
 * PointToPixel.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using BelneVel.SafetyConfig.WorkVisualImpl.Print.Model;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.SafetyConfig.WorkVisualImpl.Print.Layout
{
    public class PrintFlowDocumentFactory : IPrintFlowDocumentFactory
    {
        /// <summary>
        /// Source of the localized declaration and signature labels; the constructor rejects null,
        /// so later lookups need no check.
        /// </summary>
        private readonly IIndexedResourceAccessor resources;

        public PrintFlowDocumentFactory(IIndexedResourceAccessor resources)
        {
            if (resources == null)
            {
                throw new ArgumentNullException("resources");
            }
            this.resources = resources;
        }

        public FlowDocument Create(IEnumerable<PrintItem> printData)
        {
            // The 8 pt base font becomes 8 × 1.333… ≈ 10.67 device-independent units.
            var flowDocument =
                new FlowDocument {FontFamily = new FontFamily("Arial"), FontSize = PointToPixel(8)};

            // The table being filled and its only row group. Both stay null until the first item
            // arrives and are replaced together whenever a new table starts, so rows always land
            // in the open table.
            Table currentTable = null;
            TableRowGroup tableRows = null;

            // A null printData makes this foreach throw a NullReferenceException before anything
            // is built.
            foreach (var printItem in printData)
            {
                var printString = GetPrintStringFromItem(printItem);

                // A caption closes the open table and adds it to the document, so each caption
                // starts its own table. Without this, every row would end up in one table.
                if (printItem.IsCaption && currentTable != null)
                {
                    flowDocument.Blocks.Add(currentTable);
                    currentTable = null;
                }
                if (currentTable == null)
                {
                    currentTable = new Table();
                    currentTable.Columns.Add(new TableColumn());
                    currentTable.Columns.Add(new TableColumn());

                    tableRows = new TableRowGroup();
                    currentTable.RowGroups.Add(tableRows);
                }

                var row = new TableRow();

                // Main captions go straight into the document as a bold paragraph, ahead of any
                // table that is still open. The row created above is still appended to the current
                // table further down.
                if (printItem.IsMainCaption)
                {
                    flowDocument.Blocks.Add(new Paragraph(new Run(printString)) { FontWeight = FontWeights.Bold, BreakPageBefore = printItem.BreakPageBefore });
                }
                else if (printItem.IsCaption)
                {
                    // caption without value
                    var captionCell = new TableCell(new Paragraph(new Underline(new Run(printString)))
                    {
                        BreakPageBefore = printItem.BreakPageBefore
                    });

                    row.Cells.Add(captionCell);
                }
                else
                {
                    // caption with value
                    var captionCell = new TableCell(new Paragraph(new Run(printString)));

                    row.Cells.Add(captionCell);
                }


                // Items without a value get a one-cell row, and the second column stays empty.
                if (!string.IsNullOrEmpty(printItem.Value))
                {
                    var valueCell = new TableCell(new Paragraph(new Run(printItem.Value)));
                    row.Cells.Add(valueCell);
                }

                tableRows.Rows.Add(row);
            }

            // Adds the last open table, because no later caption closed it.
            if (currentTable != null)
            {
                flowDocument.Blocks.Add(currentTable);
            }

            // The declaration block is appended even when printData is empty.
            flowDocument.Blocks.Add(CreateDeclarationBlock());

            return flowDocument;
        }

        /// <summary>
        /// Captions with a positive CaptionNumber get a numbered prefix; for example, number 3 with
        /// "Spaces" gives "3.  Spaces". Every other item prints its Description unchanged.
        /// </summary>
        private static string GetPrintStringFromItem(PrintItem printItem)
        {
            if (printItem.IsCaption)
            {
                if (printItem.CaptionNumber > 0)
                {
                    return string.Format(CultureInfo.InvariantCulture,"{0}.  {1}", printItem.CaptionNumber, printItem.Description);
                }
                return printItem.Description;
            }
            return printItem.Description;
        }

        /// <summary>
        /// Converts points (1/72 inch) to WPF device-independent units (1/96 inch) with the factor
        /// 96/72; for example, 50 pt becomes about 66.67.
        /// </summary>
        private static double PointToPixel(int point)
        {
            return point * 1.333333333333333333;
        }

        /// <summary>
        /// Adds one signature template as two rows. The first row has two empty cells with 50 pt
        /// top padding and a 1 pt black bottom border, which draw the lines to write on. The second
        /// row puts the place-and-date and signature labels under those lines.
        /// </summary>
        private void AddSignatureTemplateToRows(TableRowGroup tableRows)
        {
            var row = new TableRow();
            tableRows.Rows.Add(row);
            var cell = new TableCell
            {
                Padding = new Thickness(0, PointToPixel(50), 0, 0),
                BorderThickness = new Thickness(0, 0, 0, PointToPixel(1)),
                BorderBrush = Brushes.Black
            };

            row.Cells.Add(cell);

            cell = new TableCell
            {
                Padding = new Thickness(0, PointToPixel(50), 0, 0),
                BorderThickness = new Thickness(0, 0, 0, PointToPixel(1)),
                BorderBrush = Brushes.Black
            };
            row.Cells.Add(cell);

            row = new TableRow();
            row.Cells.Add(new TableCell(new Paragraph(new Run(resources.Strings["PlaceAndDate"]))));
            row.Cells.Add(new TableCell(new Paragraph(new Run(resources.Strings["Signature"]))));
            tableRows.Rows.Add(row);
        }

        /// <summary>
        /// Builds the closing table. It has a 200 pt (≈ 266.67 unit) first column and an automatic
        /// second column. The first row holds the declaration text in a cell that spans both
        /// columns, with 10 pt padding above and below. Three identical signature templates follow,
        /// giving seven rows in all.
        /// </summary>
        private Block CreateDeclarationBlock()
        {
            var table = new Table();
            var column = new TableColumn{Width = new GridLength(PointToPixel(200)) };
            table.Columns.Add(column);
            table.Columns.Add(new TableColumn());
            
            var tableRows = new TableRowGroup();
            table.RowGroups.Add(tableRows);

            var row = new TableRow();
            tableRows.Rows.Add(row);

            var cell = new TableCell
            {
                Padding = new Thickness(0, PointToPixel(10), 0, PointToPixel(10)),
                ColumnSpan = 2
            };
            cell.Blocks.Add(new Paragraph(new Run(resources.Strings["SignatureDeclarationNew"])));

            row.Cells.Add(cell);
            AddSignatureTemplateToRows(tableRows);
            AddSignatureTemplateToRows(tableRows);
            AddSignatureTemplateToRows(tableRows);
            return table;
        }

    }
}
