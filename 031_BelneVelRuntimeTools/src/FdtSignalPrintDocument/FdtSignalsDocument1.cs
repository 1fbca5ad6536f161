/*
 * Builds a printable signal list for field bus signals. The flow document is created on first
 * access to Document and reused after that. Signals are grouped by driver, instance and device,
 * and each group becomes its own table that starts on a new page. Each table has a title row with
 * the group path, a grey column header row and one row per signal. Safe signals are shaded yellow.
 * Start and end addresses are shown both as decimal byte.bit and as hexadecimal byte.bit.
 */
namespace BelneVel.RuntimeTools.FdtSignalPrintDocument
{
  using System.Collections.Generic;
  using System.Windows;
  using System.Windows.Documents;
  using System.Windows.Media;

  public class FdtSignalsDocument1 : BelneVel.Interfaces.PrintManager.IPrintableDocument
  {
    private readonly IEnumerable<FdtSignal> signals;

    internal FdtSignalsDocument1(IEnumerable<FdtSignal> signals)
    {
      this.signals = signals;
    }

    public string DisplayName => @"Signalliste";

    private FlowDocument document;
    public FlowDocument Document
    {
      get
      {
        if (document == null)
          Initialize();
        return document;
      }
    }

    /// <summary>
    /// Builds the whole document in one pass, so a later change to the signal list is not reflected
    /// once Document has been read.
    /// </summary>
    private void Initialize()
    {
      document = new FlowDocument();

      // Groups appear in first-seen order, and signals within each group appear in name order.
      var sortedList = DriverInstanceDevice.Create(signals);

      foreach (var di in sortedList)
      {
        var table = new Table();
        // Each group starts on a new page, including the first one.
        table.BreakPageBefore = true;
        table.BorderBrush = Brushes.Black;
        table.BorderThickness = new Thickness(0.5);
        table.CellSpacing = 0.0;
        // WPF sizes are in 1/96-inch units and a point is 1/72 inch, so 8 pt becomes about 10.67
        // units.
        table.FontSize = 8.0 * 4.0 / 3.0;// Points to device units
        table.FontFamily = new FontFamily("Arial");

        // Star widths 20 plus seven times 10 make 90 shares. The name column gets about 22% of the
        // width and each other column about 11%.
        table.Columns.Add(new TableColumn { Width = new GridLength(20, GridUnitType.Star) });
        table.Columns.Add(new TableColumn { Width = new GridLength(10, GridUnitType.Star) });
        table.Columns.Add(new TableColumn { Width = new GridLength(10, GridUnitType.Star) });
        table.Columns.Add(new TableColumn { Width = new GridLength(10, GridUnitType.Star) });
        table.Columns.Add(new TableColumn { Width = new GridLength(10, GridUnitType.Star) });
        table.Columns.Add(new TableColumn { Width = new GridLength(10, GridUnitType.Star) });
        table.Columns.Add(new TableColumn { Width = new GridLength(10, GridUnitType.Star) });
        table.Columns.Add(new TableColumn { Width = new GridLength(10, GridUnitType.Star) });

        var tableRowGroup = new TableRowGroup();

        TableRow row = new TableRow();
        Paragraph header = new Paragraph();
        header.Inlines.Add(new Run(string.Format("{0}\\{1}\\{2}", di.Driver, di.Instance, di.Device)));
        // The title row spans all eight columns and shows the group path as
        // driver\instance\device.
        row.Cells.Add(new TableCell(header) { ColumnSpan = 8, BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });

        tableRowGroup.Rows.Add(row);

        table.RowGroups.Add(tableRowGroup);

        row = new TableRow { Background = Brushes.LightGray };
        tableRowGroup.Rows.Add(row);
        row.Cells.Add(new TableCell(new Paragraph(new Run(@"Signalname"))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
        row.Cells.Add(new TableCell(new Paragraph(new Run(@"Datentyp"))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
        row.Cells.Add(new TableCell(new Paragraph(new Run(@"Richtung"))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
        row.Cells.Add(new TableCell(new Paragraph(new Run(@"Bitlänge"))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
        // The header row has six cells that cover eight columns (1+1+1+1+2+2). Each address header
        // sits above a decimal cell and a hexadecimal cell.
        row.Cells.Add(new TableCell(new Paragraph(new Run(@"Startadresse"))) { ColumnSpan = 2, BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
        row.Cells.Add(new TableCell(new Paragraph(new Run(@"Endadresse"))) { ColumnSpan = 2, BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });

        foreach (var s in di.Signals)
        {
          row = new TableRow();
          if (s.IsSafeSignal)
            row.Background = Brushes.Yellow;
          tableRowGroup.Rows.Add(row);
          row.Cells.Add(new TableCell(new Paragraph(new Run(s.Name))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
          row.Cells.Add(new TableCell(new Paragraph(new Run(s.DataType))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
          row.Cells.Add(new TableCell(new Paragraph(new Run(s.Direction))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
          row.Cells.Add(new TableCell(new Paragraph(new Run(s.BitLength.ToString()))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
          row.Cells.Add(new TableCell(new Paragraph(new Run(ToAddress(s.BitOffset)))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
          row.Cells.Add(new TableCell(new Paragraph(new Run(ToHexAddress(s.BitOffset)))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
          // The end address is the last bit the signal occupies. For example, offset 10 and length
          // 4 give bit 13, printed as "1.5".
          row.Cells.Add(new TableCell(new Paragraph(new Run(ToAddress(s.BitOffset + s.BitLength - 1)))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
          row.Cells.Add(new TableCell(new Paragraph(new Run(ToHexAddress(s.BitOffset + s.BitLength - 1)))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
        }

        document.Blocks.Add(table);
      }
    }

    /// <summary>
    /// Splits a bit address into byte and bit. For example, 19 gives byte 2 and bit 3, printed as
    /// "2.3".
    /// </summary>
    private static string ToAddress(uint bitAddress)
    {
      var byteOffset = bitAddress >> 3;
      var bitOffset = bitAddress % 8;
      return string.Format(@"{0}.{1}", byteOffset, bitOffset);
    }
    /// <summary>
    /// Same split, but the byte is shown as uppercase hexadecimal padded to at least four digits.
    /// For example, 300 gives byte 37 and bit 4, printed as "0x0025.4".
    /// </summary>
    private static string ToHexAddress(uint bitAddress)
    {
      var byteOffset = bitAddress >> 3;
      var bitOffset = bitAddress % 8;
      return string.Format(@"0x{0:X4}.{1}", byteOffset, bitOffset);
    }

    // Don't print
    public IEnumerable<BelneVel.Interfaces.PrintManager.IPrintableDocument> Documents => null;

    /// <summary>
    /// German title meaning "field bus signals signal list".
    /// </summary>
    public string Title => @"Feldbussignale Signalliste";

    public bool PrintHeaderAndFooter => true;

    public bool IsAppendix => false;

    /// <summary>
    /// No icon is supplied for this child document.
    /// </summary>
    public System.Windows.Media.Imaging.BitmapSource Icon => null;
  }
}
