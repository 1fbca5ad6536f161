/*
 * Prints the signal connection table page by page and keeps the connect, disconnect and signal
 * tool buttons in step with the current selection. The PrintPage handler sets HasMorePages from
 * Print's result, and PrintRows draws rows from printRowElementList, starting at the shared
 * currentRow index, into two side-by-side tables, sourceRect and destinationRect. Each row is
 * placed only if EnoughPrintSpace allows it. When a row doesn't fit, PrintRows saves its index in
 * currentRow, increments pageNumber and reports that more rows remain. Header rows rebuild the
 * column layouts through GetColumns and keep them in fields that later connection rows read, while
 * GetText and GetListProviderImage supply each cell's text or image. SelectedItemsChanged
 * recalculates the toolbar enabled states and the selected-bit labels for both sides.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;
using Syritia.AIF;
using Syritia.SignalConnection;
using Syritia.SignalConnection.Controls;


namespace BelneVel.VisualConfig.Mediator
{
    /// <summary>
    /// This is the connection tool control.
    /// With this control we can connect signals to each other, which can be edited as well.
    /// </summary>
    public partial class ConnectionToolControl : UserControl, IConnectionControl, ISignalViewControlService
    {
        #region private methods
        
        #region PrintRows
        /// <summary>
        /// prints the content
        /// </summary>
        /// <param name="g"></param>
        /// <returns>true if the number of signals print is bigger as can be print on one page</returns>
        private bool PrintRows(Graphics g)
        {
            // Set when a row doesn't fit on the page; it only stops the loop, since the return
            // value comes from comparing r with rowCount.
            bool reprint = false;

            // The same y position is used for both the source and destination tables, so each
            // row's left and right halves share one baseline.
            int yTopPosition = sourceRect.Top;
            int rowHeight;
            // Declared outside the loop so that its value after the loop, the first row not
            // printed, can be stored in currentRow.
            int r;

            // Both providers start as null on every page. Header lookups and connection rows fill
            // them in, and adapter rows replace them.
            ListProvider sourceProvider = null;
            ListProvider destinationProvider = null;
            // The drawing resources are created inside try so that finally disposes of whichever
            // ones were created, even if drawing throws.
            StringFormat format = null;
            SolidBrush fgbrush = null;
            SolidBrush bgbrush = null;

            try
            {
                format = new StringFormat();
                fgbrush = new SolidBrush(Color.Black);
                bgbrush = new SolidBrush(Color.LightGray);
                // Cell text wider or taller than its rectangle is cut off and ends with an
                // ellipsis instead of spilling into the next cell.
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.Alignment = StringAlignment.Near;

                // FitBlackBox lets glyphs reach past the layout rectangle, so text is not clipped
                // at the exact cell edge.
                format.FormatFlags = StringFormatFlags.FitBlackBox;


                // because the printing of the rows can only be print on one page we need a 
                // loop, who can suspend the Printing job, which will print the next page
                
                // set the top position for printing regarding the height of the header
                if (currentRow < printRowElementList.Count && printRowElementList[currentRow].PrintElement != PrintRowElement.RowElement.BlankLine)
                {
                    // add the height of the table head
                    yTopPosition += 18;
                }

                // Starts at currentRow, which is the row where the previous page stopped, or the
                // first row on the first page.
                for (r = currentRow; r < rowCount; r++)
                {
                    // Blank and header rows keep this fixed 18-pixel height, while adapter and
                    // connection rows replace it with a measured height.
                    rowHeight = 18;
                    // Each row starts drawing at the source table's left edge; the destination
                    // half resets x to destinationRect.Left before its own columns.
                    int xCurrentPosition = sourceRect.Left;
                    int width;

                    // The element kind decides what is drawn; any kind not handled below draws
                    // nothing but still moves y down by 18.
                    PrintRowElement.RowElement pr = printRowElementList[r].PrintElement;
                    switch (pr)
                    {
                        // A blank line draws only the top borders of both tables and takes 18
                        // pixels, which leaves a gap between groups.
                        case PrintRowElement.RowElement.BlankLine:
                            // check if this row fits on the actual page
                            if (!EnoughPrintSpace(rowHeight, yTopPosition))
                            {
                                // Because the loop breaks before yTopPosition and r advance, this
                                // row is the first one drawn on the next page.
                                reprint = true;
                            }
                            else
                            {
                                // Horizontal separators at the row's top, drawn once across the
                                // source table and once across the destination table.
                                g.DrawLine(System.Drawing.Pens.Black, sourceRect.Left, yTopPosition, sourceRect.Right, yTopPosition);
                                g.DrawLine(System.Drawing.Pens.Black, destinationRect.Left, yTopPosition, destinationRect.Right, yTopPosition);
                            }
                            break;
                        // Header rows find the providers, rebuild both column layouts and draw the
                        // grey column title bars for each side.
                        case PrintRowElement.RowElement.Header:
                            // The header row always needs 18 pixels, so it moves to the next page
                            // unless 18 pixels still fit.
                            if (!EnoughPrintSpace(rowHeight, yTopPosition))
                            {
                                reprint = true;
                            }
                            else
                            {
                                // The search runs only when no provider is known yet on this page;
                                // otherwise the one set by an earlier adapter or connection row is
                                // reused.
                                if (sourceProvider == null)
                                {
                                    // This walks backwards and stops at the first match, so the
                                    // provider that is kept comes from the nearest matching row.
                                    for (int j = r; j >= 0; j--)
                                    {
                                        // Only rows that name a provider and are marked as source
                                        // can supply the left-hand provider.
                                        if (printRowElementList[j].Provider != null && printRowElementList[j].IsSource)
                                        {
                                            // Left orientation makes GetColumns put the IOType
                                            // image column last, so it sits next to the gap
                                            // between the two tables.
                                            sourceProvider = new ListProvider(signalConnectionService.GetSignalProvider(printRowElementList[j].Provider), AdapterOrientation.Left);
                                            break;
                                        }
                                    }
                                }
                                // Mirrors the source search, matching rows that are not marked as
                                // source.
                                if (destinationProvider == null)
                                {
                                    for (int j = r; j >= 0; j--)
                                    {
                                        if (printRowElementList[j].Provider != null && !printRowElementList[j].IsSource)
                                        {
                                            // Right orientation makes GetColumns put the IOType
                                            // column first, next to the gap between the tables.
                                            destinationProvider = new ListProvider(signalConnectionService.GetSignalProvider(printRowElementList[j].Provider), AdapterOrientation.Right);
                                            break;
                                        }
                                    }
                                }
                                // The layouts are stored in fields so that the connection rows
                                // after this header draw their cells with the same columns.
                                this.printColumnListSource = this.GetColumns(sourceProvider);
                                this.printColumnListDestination = this.GetColumns(destinationProvider);

                                // Total counts include hidden columns; the visible counts below
                                // decide how the remaining width is shared.
                                sourceColumnCount = this.printColumnListSource.Count;
                                destinationColumnCount = this.printColumnListDestination.Count;

                                // calculate how many columns are actual visible
                                visibleSourceCount = 0;
                                visibleDestinationCount = 0;

                                // Counting only visible columns lets the width formula give hidden
                                // columns no space.
                                foreach (ConnectionControlColumn c in printColumnListSource)
                                {
                                    if (c.Visible)
                                    {
                                        visibleSourceCount++;
                                    }
                                }
                                foreach (ConnectionControlColumn c in printColumnListDestination)
                                {
                                    if (c.Visible)
                                    {
                                        visibleDestinationCount++;
                                    }
                                }
                                // Top border of the header row on both tables.
                                g.DrawLine(System.Drawing.Pens.Black, sourceRect.Left, yTopPosition, sourceRect.Right, yTopPosition);
                                g.DrawLine(System.Drawing.Pens.Black, destinationRect.Left, yTopPosition, destinationRect.Right, yTopPosition);

                                // draw the source/left columns header
                                for (int i = 0; i < sourceColumnCount; i++)
                                {
                                    // Hidden columns are skipped completely and do not advance
                                    // xCurrentPosition.
                                    if (printColumnListSource[i].Visible)
                                    {
                                        // adjust the rectangle width if that is the last column
                                        if (i == sourceColumnCount - 1)
                                        {
                                            /*using width of the attribute configuration. Has to be changed in case of 
                                             * mouse resizing of column width becomes supported!*/
                                            width = printColumnListSource[i].Width;
                                        }
                                        else
                                        {
                                            // The last column keeps its configured width, and the
                                            // other visible columns share the rest equally. For
                                            // example, a width of 600 with a last column of 36 and
                                            // 4 visible columns gives (600 - 36) / 3 = 188 pixels
                                            // each; integer division drops any remainder.
                                            width = (sourceRect.Width - printColumnListSource[sourceColumnCount - 1].Width) / (visibleSourceCount - 1);
                                        }
                                        // Header cells are always 18 pixels high, which matches
                                        // the 18 pixels that EnoughPrintSpace checked for this
                                        // row.
                                        Rectangle headerRect = new Rectangle(xCurrentPosition, yTopPosition, width, 18);

                                        // The fill is moved one pixel right and down so that it
                                        // starts inside the top and left border lines.
                                        g.FillRectangle(bgbrush, headerRect.X + 1, headerRect.Y + 1, headerRect.Width, headerRect.Height);
                                        // draw the text of the header
                                        g.DrawString(printColumnListSource[i].HeaderText, this.pageFont, fgbrush, headerRect, format);

                                        // draw Lines
                                        if (i == sourceColumnCount - 1)
                                        {
                                            // The last column's border is drawn at the table's
                                            // right edge, not at headerRect.Right, so the outer
                                            // edge stays closed even when integer division leaves
                                            // the columns a few pixels short.
                                            g.DrawLine(System.Drawing.Pens.Black, sourceRect.Right, headerRect.Top, sourceRect.Right, headerRect.Bottom);
                                        }
                                        else
                                        {
                                            // Separator at the right edge of an inner column.
                                            g.DrawLine(Pens.Black, headerRect.Right, headerRect.Top, headerRect.Right, headerRect.Bottom);
                                        }

                                        // increase the current Position
                                        xCurrentPosition += width;
                                    }
                                }

                                // draw the destination/right columns header
                                xCurrentPosition = destinationRect.Left;
                                // The destination side uses the opposite rule: the first column
                                // keeps its configured width, and the others share the rest.
                                for (int i = 0; i < destinationColumnCount; i++)
                                {
                                    if (printColumnListDestination[i].Visible)
                                    {
                                        // adjust the rectangle width if that is the first column
                                        if (i == 0)
                                        {
                                            /*using width of the attribute configuration. Has to be changed in case of 
                                             * mouse resizing of column width becomes supported!*/
                                            width = printColumnListDestination[i].Width;
                                        }
                                        else
                                        {
                                            // For example, a width of 600 with a first column of
                                            // 36 and 4 visible columns gives (600 - 36) / 3 = 188
                                            // pixels for each later column.
                                            width = (destinationRect.Width - printColumnListDestination[0].Width) / (visibleDestinationCount - 1);
                                        }
                                        Rectangle headerRect = new Rectangle(xCurrentPosition, yTopPosition, width, 18);

                                        g.FillRectangle(bgbrush, headerRect.X + 1, headerRect.Y + 1, headerRect.Width, headerRect.Height);
                                        // draw the text of the header
                                        g.DrawString(printColumnListDestination[i].HeaderText, this.pageFont, fgbrush, headerRect, format);

                                        // draw Lines
                                        if (i == destinationColumnCount - 1)
                                        {
                                            // The last destination column closes the table at
                                            // destinationRect.Right, whatever width the division
                                            // left it.
                                            g.DrawLine(Pens.Black, destinationRect.Right, headerRect.Top, destinationRect.Right, headerRect.Bottom);
                                        }
                                        else
                                        {
                                            g.DrawLine(Pens.Black, headerRect.Right, headerRect.Top, headerRect.Right, headerRect.Bottom);
                                        }
                                        // increase the current Position
                                        xCurrentPosition += width;
                                    }
                                }
                                // Left outer edge of the source table for the 18-pixel header row.
                                g.DrawLine(Pens.Black, sourceRect.Left, yTopPosition, sourceRect.Left, yTopPosition + 18);
                            }
                            break;
                        // Adapter rows print a title line and replace the provider for their side,
                        // so that later connection rows read cell values through the new provider.
                        case PrintRowElement.RowElement.Adapter:
                            // IsSource chooses whether this adapter belongs to the left or the
                            // right table.
                            if (printRowElementList[r].IsSource)
                            {
                                // Only the provider changes here; the column layout stays as the
                                // last header row built it.
                                sourceProvider = new ListProvider(signalConnectionService.GetSignalProvider(printRowElementList[r].Provider), AdapterOrientation.Left);

                                // The title is the provider's display name followed by " / " and
                                // the row's TreeNode; for example, "Bus" and "Node1" give "Bus /
                                // Node1".
                                string text = sourceProvider.Browser.DisplayName + " / " + printRowElementList[r].TreeNode;

                                // The title is measured so that it can wrap within the page width;
                                // the cast to int drops the fractional part of the height.
                                rowHeight = (int)g.MeasureString(text, this.pageFont, pageRect.Width).Height;

                                if (!EnoughPrintSpace(rowHeight, yTopPosition))
                                {
                                    reprint = true;
                                }
                                else
                                {
                                    // The title rectangle starts at the source table's left edge
                                    // and is as wide as pageRect, so it can run across both
                                    // tables.
                                    Rectangle posRect = new Rectangle(xCurrentPosition, yTopPosition, pageRect.Width, rowHeight);

                                    // Only the source branch draws top separators before the
                                    // title; the destination branch draws the title and the two
                                    // vertical edges only.
                                    g.DrawLine(System.Drawing.Pens.Black, sourceRect.Left, yTopPosition, sourceRect.Right, yTopPosition);
                                    g.DrawLine(System.Drawing.Pens.Black, destinationRect.Left, yTopPosition, destinationRect.Right, yTopPosition);

                                    g.DrawString(text, this.pageFont, fgbrush, posRect, format);

                                    // draw the vertical black line
                                    g.DrawLine(System.Drawing.Pens.Black, destinationRect.Right, posRect.Top, destinationRect.Right, posRect.Bottom);
                                    // Left edge of the source table, from the row's top down to
                                    // the bottom of the title.
                                    g.DrawLine(System.Drawing.Pens.Black, sourceRect.Left, yTopPosition, sourceRect.Left, posRect.Bottom);
                                }
                            }
                            else
                            {
                                // Right orientation, as in the header lookup, so that any later
                                // GetColumns call treats this provider as the right-hand table.
                                destinationProvider = new ListProvider(signalConnectionService.GetSignalProvider(printRowElementList[r].Provider), AdapterOrientation.Right);

                                string text = destinationProvider.Browser.DisplayName + " / " + printRowElementList[r].TreeNode;

                                // Measured and checked the same way as the source title.
                                rowHeight = (int)g.MeasureString(text, this.pageFont, pageRect.Width).Height;
                                if (!EnoughPrintSpace(rowHeight, yTopPosition))
                                {
                                    reprint = true;
                                }
                                else
                                {
                                    Rectangle posRect = new Rectangle(xCurrentPosition, yTopPosition, pageRect.Width, rowHeight);

                                    // No top separators are drawn here, so this title continues
                                    // directly under the row above it.
                                    g.DrawString(text, this.pageFont, fgbrush, posRect, format);

                                    // draw the vertical black line
                                    g.DrawLine(System.Drawing.Pens.Black, destinationRect.Right, posRect.Top, destinationRect.Right, posRect.Bottom);
                                    g.DrawLine(System.Drawing.Pens.Black, sourceRect.Left, yTopPosition, sourceRect.Left, posRect.Bottom);
                                }
                            }
                            break;
                        // Connection rows print the source signal's cells in the left table and
                        // the destination signal's cells in the right table on one line.
                        case PrintRowElement.RowElement.Connection:
                            // If no header or adapter row set a provider on this page, each
                            // provider is looked up from the signal's own provider system name.
                            if (sourceProvider == null)
                            {
                                sourceProvider = new ListProvider(signalConnectionService.GetSignalProvider(printRowElementList[r].SourceSignal.SignalProviderSystemName), AdapterOrientation.Left);
                            }
                            if (destinationProvider == null)
                            {
                                destinationProvider = new ListProvider(signalConnectionService.GetSignalProvider(printRowElementList[r].DestinationSignal.SignalProviderSystemName), AdapterOrientation.Right);
                            }
                            // These widths use the total column count, not the visible count, and
                            // serve only to measure how the display names wrap.
                            int sourceWidth = (sourceRect.Width - printColumnListSource[sourceColumnCount - 1].Width) / (sourceColumnCount - 1);
                            int destinationWidth = (destinationRect.Width - printColumnListDestination[0].Width) / (destinationColumnCount - 1);

                            // Only the display names are measured; the other cells are drawn into
                            // the same height and trimmed by format.
                            int rowHeightSource = (int)g.MeasureString(printRowElementList[r].SourceSignal.DisplayName, this.pageFont, sourceWidth).Height;
                            int rowHeightDestination = (int)g.MeasureString(printRowElementList[r].DestinationSignal.DisplayName, this.pageFont, destinationWidth).Height;
                            // The row takes the taller side; for example, a source name of 18
                            // pixels and a destination name of 36 pixels give a 36-pixel row.
                            rowHeight = Math.Max(rowHeightSource, rowHeightDestination);

                            if (!EnoughPrintSpace(rowHeight, yTopPosition))
                            {
                                reprint = true;
                            }
                            else
                            {
                                // draw the row
                                g.DrawLine(System.Drawing.Pens.Black, sourceRect.Left, yTopPosition, sourceRect.Right, yTopPosition);
                                // Top borders for the connection row on both tables.
                                g.DrawLine(System.Drawing.Pens.Black, destinationRect.Left, yTopPosition, destinationRect.Right, yTopPosition);

                                // draw the source Columns
                                for (int i = 0; i < sourceColumnCount; i++)
                                {
                                    // Visibility and width follow the same rules as the header
                                    // loop, so each cell lines up under its header.
                                    if (printColumnListSource[i].Visible)
                                    {
                                        if (i == sourceColumnCount - 1)
                                        {
                                            width = printColumnListSource[i].Width;
                                        }
                                        else
                                        {
                                            width = (sourceRect.Width - printColumnListSource[sourceColumnCount - 1].Width) / (visibleSourceCount - 1);
                                        }
                                        // Every cell takes the full row height, so cells on the
                                        // same line share top and bottom edges.
                                        Rectangle columnRect = new Rectangle(xCurrentPosition, yTopPosition, width, rowHeight);

                                        // Image cells are drawn at a fixed 32x16 size and are not
                                        // scaled to the row height. The key from GetListProviderImage is not
                                        // used when printing.
                                        if (printColumnListSource[i].ContentTypes.Equals(ConnectionControlColumn.ColumnContentTypes.Image))
                                        {
                                            string key;
                                            // GetListProviderImage accepts only the "IOType"
                                            // column name and throws ArgumentException for any
                                            // other name. GetColumns drops image-typed custom
                                            // columns, so IOType is the only image column it
                                            // produces.
                                            Image img = GetListProviderImage(printColumnListSource[i].Name, sourceProvider, printRowElementList[r].SourceSignal, out key);

                                            // The image is drawn at the cell's top-left corner at
                                            // 32 by 16, whatever the row height or column width.
                                            Rectangle imageRect = new Rectangle(columnRect.Left, columnRect.Top, 32, 16);

                                            g.DrawImage(img, imageRect);
                                        }
                                        else
                                        {
                                            // The text depends on the column name: the signal
                                            // name, its data type, or a custom value from the
                                            // provider.
                                            string cellValue = GetText(printColumnListSource[i].Name, sourceProvider, printRowElementList[r].SourceSignal);
                                            g.DrawString(cellValue, this.pageFont, fgbrush, columnRect, format);
                                        }
                                        // draw Lines
                                        if (i == sourceColumnCount - 1)
                                        {
                                            // Right edge of the source table for this row.
                                            g.DrawLine(Pens.Black, sourceRect.Right, columnRect.Top, sourceRect.Right, columnRect.Bottom);
                                        }
                                        else
                                        {
                                            g.DrawLine(Pens.Black, columnRect.Right, columnRect.Top, columnRect.Right, columnRect.Bottom);
                                        }
                                        // increase the current Position
                                        xCurrentPosition += width;
                                    }
                                }

                                // draw the destination Columns
                                xCurrentPosition = destinationRect.Left;
                                // The destination side repeats the source drawing with the first
                                // column at a fixed width and the rest sharing the remainder.
                                for (int i = 0; i < destinationColumnCount; i++)
                                {
                                    if (printColumnListDestination[i].Visible)
                                    {

                                        if (i == 0)
                                        {
                                            width = printColumnListDestination[i].Width;
                                        }
                                        else
                                        {
                                            width = (destinationRect.Width - printColumnListDestination[0].Width) / (visibleDestinationCount - 1);
                                        }
                                        Rectangle columnRect = new Rectangle(xCurrentPosition, yTopPosition, width, rowHeight);

                                        if (printColumnListDestination[i].ContentTypes.Equals(ConnectionControlColumn.ColumnContentTypes.Image))
                                        {
                                            string key;
                                            // The provider's orientation, Right here, decides
                                            // whether input and output images swap inside
                                            // GetListProviderImage.
                                            Image img = GetListProviderImage(printColumnListDestination[i].Name, destinationProvider, printRowElementList[r].DestinationSignal, out key);

                                            Rectangle imageRect = new Rectangle(columnRect.Left, columnRect.Top, 32, 16);

                                            g.DrawImage(img, imageRect);
                                        }
                                        else
                                        {
                                            // Cell text comes from GetText through the destination
                                            // provider.
                                            string cellValue = this.GetText(printColumnListDestination[i].Name, destinationProvider, printRowElementList[r].DestinationSignal);
                                            g.DrawString(cellValue, this.pageFont, fgbrush, columnRect, format);
                                        }

                                        // draw Lines
                                        if (i == destinationColumnCount - 1)
                                        {
                                            // Right edge of the destination table for this row.
                                            g.DrawLine(Pens.Black, destinationRect.Right, columnRect.Top, destinationRect.Right, columnRect.Bottom);
                                        }
                                        else
                                        {
                                            g.DrawLine(Pens.Black, columnRect.Right, columnRect.Top, columnRect.Right, columnRect.Bottom);
                                        }
                                        // increase the current Position
                                        xCurrentPosition += width;
                                    }
                                }
                                // Left edge of the source table, drawn down to the measured row
                                // height.
                                g.DrawLine(System.Drawing.Pens.Black, sourceRect.Left, yTopPosition, sourceRect.Left, yTopPosition + rowHeight);
                            }
                            break;
                        // Kinds not listed draw nothing, but they still use the default 18-pixel
                        // height when y advances below.
                        default:
                            break;
                    }
                    // check if we have to reprint
                    if (reprint)
                    {
                        // Leaves the for loop with r still pointing at the row that didn't fit.
                        break;
                    }

                    // increase the Position of the first row
                    yTopPosition += rowHeight;
                }
                // Bottom border under the last row drawn on this page, for both tables.
                g.DrawLine(System.Drawing.Pens.Black, sourceRect.Left, yTopPosition, sourceRect.Right, yTopPosition);
                g.DrawLine(System.Drawing.Pens.Black, destinationRect.Left, yTopPosition, destinationRect.Right, yTopPosition);
            }
            finally
            {
                // Each resource is disposed only if it was created before any exception.
                if (format != null)
                {
                    format.Dispose();
                }
                if (fgbrush != null)
                {
                    fgbrush.Dispose();
                }
                if (bgbrush != null)
                {
                    bgbrush.Dispose();
                }
            }
            // Saving r lets the next PrintRows call continue with the first row that was not
            // printed.
            currentRow = r;
            // The page counter goes up once for each call, whether or not rows remain.
            pageNumber++;

            // Rows remain, so the caller is told to request another page.
            if (r < rowCount)
            {
                return true;
            }
            else
            {
                // Every row has been printed, so the print state is reset before false ends the
                // job.
                ResetPrintSetting();
                return false;
            }
        }
        #endregion

        #region EnoughPrintSpace
        /// <summary>
        /// returns true or false, if there is still enough space on the paper 
        /// to print the signal</summary>
        /// <param name="needed">the row height to print (to calculate the needed space)</param>
        /// <param name="currentPos">the current position on the paper</param>
        /// <returns>returns true or false, if there is still enough space on the paper 
        /// to print the signal</returns>
        private bool EnoughPrintSpace(int needed, int currentPos)
        {
            // The printable bottom is pageRect.Height plus the top margin, and a row fits only if
            // its top is strictly above that bottom minus its height. For example, a height of
            // 1000, a top margin of 100 and a row of 18 require currentPos < 1082.
            return currentPos < pageRect.Height - needed + printDocument.DefaultPageSettings.Margins.Top;
        }
        #endregion

        /// <summary>
        /// draws the page header
        /// </summary>
        /// <param name="g"></param>
        private void DrawPageHeader(Graphics g)
        {
            // Draws the project title on the left and the date on the right of rectPageHeader,
            // then a 2-pixel rule under both.
            StringFormat format = null;
            SolidBrush bgbrush = null;
            Pen bgpen = null;
            try
            {
                format = new StringFormat();
                bgbrush = new SolidBrush(Color.Black);
                // The pen is 2 pixels wide, so the header and footer rules are thicker than the
                // 1-pixel table lines.
                bgpen = new Pen(Color.Black, 2);
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.Alignment = StringAlignment.Near;
                // NoWrap with LineLimit keeps the header on a single line; text that doesn't fit
                // is trimmed with an ellipsis.
                format.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;

                // draw the page header

                Rectangle headerRectangle = new Rectangle(rectPageHeader.Left, rectPageHeader.Top, rectPageHeader.Right - (100 + rectPageHeader.Left), rectPageHeader.Height);
                // The title box ends 100 pixels before the right edge, and this date box fills
                // that gap. For example, Left 50 and Right 800 give a title box from 50 to 700 and
                // a date box from 700 to 800.
                Rectangle headerRectangle2 = new Rectangle(headerRectangle.Right, rectPageHeader.Top, 100, rectPageHeader.Height);

                g.DrawString(projectTitle, this.pageFont, bgbrush, headerRectangle, format);

                // The same format object is reused, right-aligned, so the date sits against the
                // header's right edge.
                format.Alignment = StringAlignment.Far;

                // Only the date part of currentDate is printed, in the current culture's short
                // date format.
                g.DrawString(currentDate.Date.ToShortDateString(), this.pageFont, bgbrush, headerRectangle2, format);
                // Rule along the bottom edge of the page header.
                g.DrawLine(bgpen, rectPageHeader.Left, rectPageHeader.Bottom, rectPageHeader.Right, rectPageHeader.Bottom);
            }
            finally
            {
                if (format != null)
                {
                    format.Dispose();
                }
                if (bgbrush != null)
                {
                    bgbrush.Dispose();
                }
                if (bgpen != null)
                {
                    bgpen.Dispose();
                }
            }
        }

        /// <summary>
        /// draws the page footer
        /// </summary>
        /// <param name="g"></param>
        private void DrawPageFooter(Graphics g)
        {
            // Draws a 2-pixel rule at the top of the footer area and centres the page label below
            // it.
            SolidBrush bgbrush = null;
            Pen bgpen = null;
            StringFormat format = null;

            try
            {
                bgbrush = new SolidBrush(Color.Black);
                bgpen = new Pen(Color.Black, 2);
                format = new StringFormat();
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.Alignment = StringAlignment.Center;
                format.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;

                // The rule sits on the footer's top edge, and the text is drawn inside the same
                // rectangle.
                g.DrawLine(bgpen, reactPageFooter.Left, reactPageFooter.Top, reactPageFooter.Right, reactPageFooter.Top);
                // The label is the localized PageNo resource, a space and pageNumber; for example,
                // page 3 gives that resource followed by " 3".
                string pageNumberText = global::BelneVel.VisualConfig.Mediator.Properties.Resources.PageNo + " " + pageNumber.ToString();
                // Centre alignment with NoWrap places the page label on a single line in the
                // middle of the footer.
                g.DrawString(pageNumberText, this.pageFont, bgbrush, reactPageFooter, format);
            }
            finally
            {
                if (format != null)
                {
                    format.Dispose();
                }
                if (bgbrush != null)
                {
                    bgbrush.Dispose();
                }
                if (bgpen != null)
                {
                    bgpen.Dispose();
                }
            }
        }
        #endregion

        #region public methods

        #region printDocument_PrintPage
        /// <summary>
        /// handles the Print event of the document our control is using
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // While Print returns true, the printing framework raises PrintPage again for another
            // page.
            e.HasMorePages = Print(e.Graphics);
        }

        #endregion
        /// <summary>
        /// Property returning the print document of the control.<br/>
        /// </summary>
        internal SignalConnectionPrintDocument PrintSignalDocument
        {
            get
            {
                // Returns the control's own printDocument field, with no copy.
                return this.printDocument;
            }
        }

        #region GetText
        /// <summary>
        /// with this method we can ask for the text of the cell that we need to print
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="browser"></param>
        /// <param name="signal"></param>
        /// <returns></returns>
        private static string GetText(string columnName, ListProvider browser, ConnectableSignal signal)
        {
            // The fixed "Name" column always shows the signal's display name.
            if (columnName == "Name")
            {
                return signal.DisplayName;
            }
            else if (columnName == "Datatype")
            {
                // A provider that implements ISignalProviderTypeText can supply its own type text,
                // but not for LdOperand or LdPin signals.
                ISignalProviderTypeText itext = browser.Browser as ISignalProviderTypeText;
                if (itext != null && signal.SignalKind != SignalKind.LdOperand && signal.SignalKind != SignalKind.LdPin)
                {
                    string text = itext.GetCustomTypeText(signal.OriginalSignal);
                    // A null or empty custom text falls back to the signal's DataType name below.
                    if (!String.IsNullOrEmpty(text))
                    {
                        return text;
                    }
                }
                return signal.DataType.ToString();
            }
            else
            {
                // Every other column name is passed to the provider; LdOperand signals pass their
                // first original signal, and other kinds pass OriginalSignal.
                string text = browser.Browser.GetCustomColumnText(columnName, signal.SignalKind == SignalKind.LdOperand ? signal.OriginalSignals[0] : signal.OriginalSignal);

                // A null answer from the provider falls through to the empty string returned at
                // the end.
                if (text != null)
                {
                    return text;
                }
            }
            // Reached only when a custom column has no text from the provider.
            return "";
        }
        #endregion GetText

        /// <summary>
        /// Gets the IO type image of a ConnectableSignal, depending on the number of its connections,
        /// its IO type, the provider type and the orientation of the list.
        /// </summary>
        /// <param name="signal">The containing connectable signal.</param>
        /// <param name="key">out: The determined key as string.</param>
        /// <returns>Image</returns>
        private Image GetListProviderImage(string columnName, ListProvider listProvider, ConnectableSignal signal, out string key)
        {
            // key starts empty and is overwritten on every IOType branch; any other column name
            // throws before key is read.
            key = "";
            // Only the IOType column has images; any other name raises ArgumentException below.
            if (columnName == "IOType")
            {
                IOType signalType = signal.IOType;
                // The number of connections picks the image set: 2 or more uses the
                // multiple-connected images, exactly 1 the connected images, and anything else the
                // unconnected images.
                int connectionCount = signalConnectionService.Connections.ConnectionCount(signal);
                // The CfcFbInout provider type gets its own Fdt images for inputs and outputs,
                // whatever the orientation.
                ProviderType provType = listProvider.Browser.ProviderType;
                Image tmpimg;
                if (connectionCount >= 2)
                {
                    switch (signalType)
                    {
                        case IOType.Input:
                            {
                                // The Fdt check comes before the orientation check, so CfcFbInout
                                // signals never get swapped images.
                                if (provType == ProviderType.CfcFbInout)
                                {
                                    key = "multConInputFdt";
                                    tmpimg = imageMultipleConnectedInputFdt;
                                }
                                else
                                    if (listProvider.Orientation == AdapterOrientation.Left)
                                    {
                                        // In the left table an input shows the input image, while
                                        // in the right table the same input shows the output
                                        // image, so direction is drawn from the list's side.
                                        key = "multConInput";
                                        tmpimg = imageMultipleConnectedInput;
                                    }
                                    else
                                    {
                                        key = "multConOutput";
                                        tmpimg = imageMultipleConnectedOutput;
                                    }
                            }
                            break;
                        // Outputs mirror inputs: the output image on the left and the input image
                        // on the right.
                        case IOType.Output:
                            {
                                if (provType == ProviderType.CfcFbInout)
                                {
                                    key = "multConOutputFdt";
                                    tmpimg = imageMultipleConnectedOutputFdt;
                                }
                                else
                                    if (listProvider.Orientation == AdapterOrientation.Left)
                                    {
                                        key = "multConOutput";
                                        tmpimg = imageMultipleConnectedOutput;
                                    }
                                    else
                                    {
                                        key = "multConInput";
                                        tmpimg = imageMultipleConnectedInput;
                                    }
                            }
                            break;
                        default:
                            {
                                // Any IO type other than Input or Output gets the in/out image for
                                // this connection count.
                                key = "multConInOut";
                                tmpimg = imageMultipleConnectedInOut;
                            }
                            break;
                    }
                }
                else if (connectionCount == 1)
                {
                    // Same choice rules as above, using the single-connection images.
                    switch (signalType)
                    {
                        case IOType.Input:
                            {
                                if (provType == ProviderType.CfcFbInout)
                                {
                                    key = "conInputFdt";
                                    tmpimg = imageConnectedInputFdt;
                                }
                                else
                                    if (listProvider.Orientation == AdapterOrientation.Left)
                                    {
                                        key = "conInput";
                                        tmpimg = imageConnectedInput;
                                    }
                                    else
                                    {
                                        key = "conOutput";
                                        tmpimg = imageConnectedOutput;
                                    }
                            }
                            break;
                        case IOType.Output:
                            {
                                if (provType == ProviderType.CfcFbInout)
                                {
                                    key = "conOutputFdt";
                                    tmpimg = imageConnectedOutputFdt;
                                }
                                else
                                    if (listProvider.Orientation == AdapterOrientation.Left)
                                    {
                                        key = "conOutput";
                                        tmpimg = imageConnectedOutput;
                                    }
                                    else
                                    {
                                        key = "conInput";
                                        tmpimg = imageConnectedInput;
                                    }
                            }
                            break;
                        default:
                            {
                                key = "conInOut";
                                tmpimg = imageConnectedInOut;
                            }
                            break;
                    }
                }
                else
                {
                    // Same choice rules, using the unconnected images, for a count of 0 or below.
                    switch (signalType)
                    {
                        case IOType.Input:
                            {
                                if (provType == ProviderType.CfcFbInout)
                                {
                                    key = "unconInputFdt";
                                    tmpimg = imageUnconnectedInputFdt;
                                }
                                else
                                    if (listProvider.Orientation == AdapterOrientation.Left)
                                    {
                                        key = "unconInput";
                                        tmpimg = imageUnconnectedInput;
                                    }
                                    else
                                    {
                                        key = "unconOutput";
                                        tmpimg = imageUnconnectedOutput;
                                    }
                            }
                            break;
                        case IOType.Output:
                            {
                                if (provType == ProviderType.CfcFbInout)
                                {
                                    key = "unconOutputFdt";
                                    tmpimg = imageUnconnectedOutputFdt;
                                }
                                else
                                    if (listProvider.Orientation == AdapterOrientation.Left)
                                    {
                                        key = "unconOutput";
                                        tmpimg = imageUnconnectedOutput;
                                    }
                                    else
                                    {
                                        key = "unconInput";
                                        tmpimg = imageUnconnectedInput;
                                    }
                            }
                            break;
                        default:
                            {
                                key = "unconInOut";
                                tmpimg = imageUnconnectedInOut;
                            }
                            break;
                    }
                }
                // Every branch above assigns tmpimg, so one image is returned for each IOType
                // request.
                return tmpimg;
            }
            else
            {
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture,
                                            "The ColumnName '{0}' passed by the ConnectionCtrl is unknown.", columnName),
                                            "columnName");
            }
        }

        /// <summary>
        /// Builds a fresh column list for one side. The right table gets IOType, Name, Datatype and
        /// then custom columns; the left table gets Name, Datatype, custom columns and then IOType.
        /// The PrintRows width formulas rely on IOType being first on the right and last on the
        /// left.
        /// </summary>
        private IList<ConnectionControlColumn> GetColumns(ListProvider listProvider)
        {
            IEnumerable<ConnectionControlColumn> customColoumns = null;

            // get the custom columns of the currently selected item
            if (listProvider.Orientation == AdapterOrientation.Left)
            {
                // With no tree item selected on the source side, the first tree item of the
                // provider supplies the custom columns.
                if (selectedTreeItemSource == null)
                {
                    // An empty tree leaves customColoumns null, so only the fixed columns are
                    // returned.
                    IEnumerator e = listProvider.Browser.TreeItems.GetEnumerator();
                    if (e.MoveNext())
                    {
                        customColoumns = listProvider.Browser.GetCustomColumns((ITreeItem)(e.Current));
                    }
                }
                else
                {
                    customColoumns = listProvider.Browser.GetCustomColumns(selectedTreeItemSource);
                }
            }
            // The destination side uses the same rule with selectedTreeItemDestination.
            if (listProvider.Orientation == AdapterOrientation.Right)
            {
                if (selectedTreeItemDestination == null)
                {
                    IEnumerator e = listProvider.Browser.TreeItems.GetEnumerator();
                    if (e.MoveNext())
                    {
                        customColoumns = listProvider.Browser.GetCustomColumns((ITreeItem)(e.Current));
                    }
                }
                else
                {
                    customColoumns = listProvider.Browser.GetCustomColumns(selectedTreeItemDestination);
                }
            }
            // custom columns as list
            IList<ConnectionControlColumn> tmpList = new List<ConnectionControlColumn>();



            // first column is added if we have a right view
            if (listProvider.Orientation == AdapterOrientation.Right)
            {
                ConnectionControlColumn col = new ConnectionControlColumn();

                col.Name = "IOType";
                col.HeaderText = global::BelneVel.VisualConfig.Mediator.Properties.Resources.IO;
                col.HorizontalAlignment = ConnectionControlColumn.Alignment.Center;
                col.SizeType = ConnectionControlColumn.ColumnSizeType.Fixed;
                // Fixed 36-pixel IO column; in printing, this is the width kept for the right
                // table's first column.
                col.Width = 36;
                col.Visible = true;
                col.ContentTypes = ConnectionControlColumn.ColumnContentTypes.Image;

                tmpList.Add(col);
            }

            // add the mandatory name column
            ConnectionControlColumn column = new ConnectionControlColumn();

            column.Name = "Name";
            column.HeaderText = global::BelneVel.VisualConfig.Mediator.Properties.Resources.Name;
            column.HorizontalAlignment = ConnectionControlColumn.Alignment.Left;
            column.SizeType = ConnectionControlColumn.ColumnSizeType.Fixed;
            // Name and Datatype are always added with fixed widths of 162 and 48 pixels.
            column.Width = 162;
            column.Visible = true;
            column.ContentTypes = ConnectionControlColumn.ColumnContentTypes.Name;

            tmpList.Add(column);

            // add the mandatory Datatype column
            column = new ConnectionControlColumn();

            column.Name = "Datatype";
            column.HeaderText = global::BelneVel.VisualConfig.Mediator.Properties.Resources.Datatype;
            column.HorizontalAlignment = ConnectionControlColumn.Alignment.Left;
            column.SizeType = ConnectionControlColumn.ColumnSizeType.Fixed;
            column.Width = 48;
            column.Visible = true;
            column.ContentTypes = ConnectionControlColumn.ColumnContentTypes.Name;
            tmpList.Add(column);

            // add the custom columns of the selected item
            if (customColoumns != null)
            {
                // Each custom column is copied into a new object, so the returned list doesn't
                // share instances with the provider's columns.
                foreach (ConnectionControlColumn c in customColoumns)
                {
                    column = new ConnectionControlColumn();

                    column.Name = c.Name;
                    column.HeaderText = c.HeaderText;
                    column.HorizontalAlignment = c.HorizontalAlignment;
                    column.SizeType = c.SizeType;
                    column.Width = c.Width;
                    column.Visible = c.Visible;
                    column.ContentTypes = c.ContentTypes;

                    // Custom columns with the Image content flag are dropped, which leaves IOType
                    // as the only image column the list contains.
                    if ((column.ContentTypes & ConnectionControlColumn.ColumnContentTypes.Image) == 0)
                    {
                        tmpList.Add(column);
                    }
                }
            }

            // last column is added if we have a left view
            if (listProvider.Orientation == AdapterOrientation.Left)
            {
                // On the left side the IO column is appended last, where PrintRows gives the last
                // column its configured 36 pixels.
                ConnectionControlColumn col = new ConnectionControlColumn();

                col.Name = "IOType";
                col.HeaderText = global::BelneVel.VisualConfig.Mediator.Properties.Resources.IO;
                col.HorizontalAlignment = ConnectionControlColumn.Alignment.Center;
                col.SizeType = ConnectionControlColumn.ColumnSizeType.Fixed;
                col.Width = 36;
                col.Visible = true;
                col.ContentTypes = ConnectionControlColumn.ColumnContentTypes.Image;

                tmpList.Add(col);
            }
            // A new list is returned on every call, so PrintRows' stored layouts don't change
            // afterwards.
            return tmpList;
        }


#endregion

#region ISignalViewControlService event handler members

        /// <summary>
        /// Called when a selection changes; it recalculates every toolbar state and the bit labels
        /// from the current selections.
        /// </summary>
        public void SelectedItemsChanged(object sender)
        {
            // A null sender is rejected before any state is read.
            if (sender == null)
            {
                throw new ArgumentNullException("sender");
            }

            // Update Connect/Disconnect buttons after changes in the checked nodes.

            IList<ConnectedItem> selectedConnections = signalDetailedConnectionsControl.SelectedItems;

            // Calculate connect button
            IList<ConnectableSignal> selectedLeftSignals = signalViewControlLeft.SelectedItems;
            IList<ConnectableSignal> selectedRightSignals = signalViewControlRight.SelectedItems;

            // Connect needs at least one signal selected on each side, then the rights check, and
            // then CanCombine on both selections.
            if (selectedLeftSignals.Count > 0 && selectedRightSignals.Count > 0)
            {
                // When authorizationService is null, the rights check is skipped. Otherwise either
                // the ConnectionTool.Connect right or the general Syritia.Edit right is enough.
                if (authorizationService != null && !(authorizationService.HasRight("ConnectionTool.Connect", null) || authorizationService.HasRight("Syritia.Edit", null)))
                {
                    toolConnectEnabled = false;
                }
                else if (signalConnectMediatorService.CanCombine(selectedLeftSignals, selectedRightSignals))
                {
                    toolConnectEnabled = true;
                }
                else
                {
                    toolConnectEnabled = false;
                }
            }
            else
            {
                toolConnectEnabled = false;
            }

            // Calculate disconnect button
            if (selectedConnections.Count > 0)
            {
                // Disconnect needs at least one selected connection and, when authorizationService
                // is set, the ConnectionTool.Disconnect right or Syritia.Edit.
                if (authorizationService != null && !(authorizationService.HasRight("ConnectionTool.Disconnect", null) || authorizationService.HasRight("Syritia.Edit", null)))
                {
                    toolDisconnectEnabled = false;
                }
                else
                {
                    toolDisconnectEnabled = true;
                }
            }
            else
            {
                toolDisconnectEnabled = false;
            }

            // The flags are kept in fields as well as applied to the buttons.
            this.toolConnect.Enabled = toolConnectEnabled;
            this.toolDisconnect.Enabled = toolDisconnectEnabled;

            // The search, create, edit and delete buttons are set for each side, true meaning the
            // source side and false the destination side.
            searchSignalSource.Enabled = CanSearchSignal(true) ? true : false;
            searchSignalDestination.Enabled = CanSearchSignal(false) ? true : false;
            createSignalSource.Enabled = CanCreateSignal(true) ? true : false;
            createSignalDestination.Enabled = CanCreateSignal(false) ? true : false;
            editSignalSource.Enabled = CanEditSignal(true) ? true : false;
            editSignalDestination.Enabled = CanEditSignal(false) ? true : false;
            deleteSignalSource.Enabled = CanDeleteSignal(true) ? true : false;
            deleteSignalDestination.Enabled = CanDeleteSignal(false) ? true : false;

            // Bit counts: Bit adds 1, Byte 8, Word 16 and DWord 32. Other types add neither bits
            // nor items; for example, one Bit and two Words give 33 bits in 3 items.
            int sourceTotalBits = 0;
            int sourceTotalItems = 0;
            foreach (ConnectableSignal signal in selectedLeftSignals)
            {
                if (signal.DataType == IecType.Bit)
                {
                    sourceTotalBits++;
                    sourceTotalItems++;
                }
                else if (signal.DataType == IecType.Byte)
                {
                    sourceTotalBits += 8;
                    sourceTotalItems++;
                }
                else if (signal.DataType == IecType.Word)
                {
                    sourceTotalBits += 16;
                    sourceTotalItems++;
                }
                else if (signal.DataType == IecType.DWord)
                {
                    sourceTotalBits += 32;
                    sourceTotalItems++;
                }
            }
            if (sourceTotalItems > 0)
            {
                // The resource format receives the bit total as argument 0 and the item count as
                // argument 1, formatted with the invariant culture.
                toolStripLabelBitInformationSource.Text = string.Format(CultureInfo.InvariantCulture, Properties.Resources.SelectedBitsInformation, sourceTotalBits, sourceTotalItems);
                toolStripLabelBitInformationSource.Visible = true;
                // Label widths are recalculated only in this source branch; the destination branch
                // below doesn't call it.
                CalculateToolStripLabelWidths();
            }
            else
            {
                // With no countable signals, the label is cleared and hidden.
                toolStripLabelBitInformationSource.Text = string.Empty;
                toolStripLabelBitInformationSource.Visible = false;
            }

            int destinationTotalBits = 0;
            int destinationTotalItems = 0;
            // The destination selection is counted with the same widths as the source selection.
            foreach (ConnectableSignal signal in selectedRightSignals)
            {
                if (signal.DataType == IecType.Bit)
                {
                    destinationTotalBits++;
                    destinationTotalItems++;
                }
                else if (signal.DataType == IecType.Byte)
                {
                    destinationTotalBits += 8;
                    destinationTotalItems++;
                }
                else if (signal.DataType == IecType.Word)
                {
                    destinationTotalBits += 16;
                    destinationTotalItems++;
                }
                else if (signal.DataType == IecType.DWord)
                {
                    destinationTotalBits += 32;
                    destinationTotalItems++;
                }
            }
            if (destinationTotalItems > 0)
            {
                // Same format and arguments as the source label.
                toolStripLabelBitInformationDestination.Text = string.Format(CultureInfo.InvariantCulture, Properties.Resources.SelectedBitsInformation, destinationTotalBits, destinationTotalItems);
                toolStripLabelBitInformationDestination.Visible = true;
            }
            else
            {
                // Cleared and hidden when no Bit, Byte, Word or DWord signal is selected on the
                // right.
                toolStripLabelBitInformationDestination.Text = string.Empty;
                toolStripLabelBitInformationDestination.Visible = false;
            }
        }
        #endregion

    }
}
