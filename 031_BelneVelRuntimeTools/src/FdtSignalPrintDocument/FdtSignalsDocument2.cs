/*
 * Builds a printable fieldbus signal address list as a WPF FlowDocument behind IPrintableDocument.
 * DriverInstance.Create groups the signals, and each group becomes one table on its own page. Each
 * table has a title row with driver and instance, a gray header row, then one row per signal with
 * start and end address in decimal and hex byte.bit form, bit length, data type, direction, device
 * name and signal name. The document is built on the first read of Document and reused afterwards.
 */
using BelneVel.Interfaces.PrintManager;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BelneVel.RuntimeTools.FdtSignalPrintDocument
{
	internal class FdtSignalsDocument2 : IPrintableDocument
	{
		/// <summary>
		/// This stays null until the first Document read, when Initialize fills it.
		/// </summary>
		private FlowDocument document;
		private readonly List<FdtSignal> signals;
		public string DisplayName
		{
			get
			{
				return "Addressliste";
			}
		}
		public FdtSignalsDocument2(List<FdtSignal> signals)
		{
			this.signals = signals;
		}

		public FlowDocument Document
		{
			get
			{
				// Once built, the document is cached, so later changes to the signals list do not
				// show up.
				if (document == null)
				{
					Initialize();
				}
				return document;
			}
		}
		private void Initialize()
		{
			document = new FlowDocument();
			foreach (DriverInstance instance in DriverInstance.Create(signals))
			{

				// BreakPageBefore starts each driver instance on a new page. 2 / 3.0 is floating
				// division, giving a font size of about 10.667, whereas 2 / 3 would be integer 0.
				var table = new Table() { BreakPageBefore = true, BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5), CellSpacing = 0, FontSize = 10 + 2 / 3.0, FontFamily = new FontFamily("Arial") };
				// Nine star columns with weights 10 ×7, 15 and 20 (total 105), so each address
				// column gets 10/105 of the width, device name 15/105 and signal name 20/105.
				table.Columns.Add(new TableColumn { Width = new GridLength(10, GridUnitType.Star) });
				table.Columns.Add(new TableColumn { Width = new GridLength(10, GridUnitType.Star) });
				table.Columns.Add(new TableColumn { Width = new GridLength(10, GridUnitType.Star) });
				table.Columns.Add(new TableColumn { Width = new GridLength(10, GridUnitType.Star) });
				table.Columns.Add(new TableColumn { Width = new GridLength(10, GridUnitType.Star) });
				table.Columns.Add(new TableColumn { Width = new GridLength(10, GridUnitType.Star) });
				table.Columns.Add(new TableColumn { Width = new GridLength(10, GridUnitType.Star) });
				table.Columns.Add(new TableColumn { Width = new GridLength(15, GridUnitType.Star) });
				table.Columns.Add(new TableColumn { Width = new GridLength(20, GridUnitType.Star) });
				var group = new TableRowGroup();
				var row = new TableRow();
				var para = new Paragraph();
				para.Inlines.Add(new Run(string.Format("{0}\\{1}", instance.Driver, instance.Instance)));
				// The title cell spans all nine columns and reads Driver\Instance.
				row.Cells.Add(new TableCell(para) { ColumnSpan = 9, BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
				group.Rows.Add(row);
				table.RowGroups.Add(group);
				row = new TableRow() { Background = Brushes.LightGray };
				group.Rows.Add(row);
				// Start and end address each span two columns (decimal, then hex), so the header
				// spans add up to nine, matching the signal rows.
				row.Cells.Add(new TableCell(new Paragraph(new Run("Startadresse"))) { ColumnSpan = 2, BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
				row.Cells.Add(new TableCell(new Paragraph(new Run("Endadresse"))) { ColumnSpan = 2, BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
				row.Cells.Add(new TableCell(new Paragraph(new Run("Bitlänge"))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
				row.Cells.Add(new TableCell(new Paragraph(new Run("Datentyp"))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
				row.Cells.Add(new TableCell(new Paragraph(new Run("Richtung"))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
				row.Cells.Add(new TableCell(new Paragraph(new Run("Gerätename"))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
				row.Cells.Add(new TableCell(new Paragraph(new Run("Signalname"))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
				foreach (FdtSignal signal in instance.Signals)
				{
					row = new TableRow();
					// Safe signals are marked with a yellow row.
					if (signal.IsSafeSignal)
					{
						row.Background = Brushes.Yellow;
					}
					group.Rows.Add(row);
					row.Cells.Add(new TableCell(new Paragraph(new Run(ToAddress(signal.BitOffset)))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
					row.Cells.Add(new TableCell(new Paragraph(new Run(ToHexAddress(signal.BitOffset)))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
					// The end address is the last occupied bit, offset + length - 1. For example,
					// BitOffset 21 with BitLength 8 starts at 2.5 / 0x0002.5 and ends at bit 28,
					// shown as 3.4 / 0x0003.4.
					row.Cells.Add(new TableCell(new Paragraph(new Run(ToAddress(signal.BitOffset + signal.BitLength - 1)))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
					row.Cells.Add(new TableCell(new Paragraph(new Run(ToHexAddress(signal.BitOffset + signal.BitLength - 1)))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
					row.Cells.Add(new TableCell(new Paragraph(new Run(signal.BitLength.ToString()))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
					row.Cells.Add(new TableCell(new Paragraph(new Run(signal.DataType))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
					row.Cells.Add(new TableCell(new Paragraph(new Run(signal.Direction))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
					row.Cells.Add(new TableCell(new Paragraph(new Run(signal.DeviceName))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
					row.Cells.Add(new TableCell(new Paragraph(new Run(signal.Name))) { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) });
				}
				document.Blocks.Add(table);
			}
		}
		/// <summary>
		/// Splits a bit address into byte (bit &gt;&gt; 3, i.e. divided by 8) and bit within that
		/// byte (modulo 8), so 21 gives 2.5.
		/// </summary>
		private static string ToAddress(uint bitAddress)
		{
			uint b = bitAddress >> 3;
			uint h = bitAddress % 8u;
			return string.Format("{0}.{1}", b, h);
		}
		/// <summary>
		/// Same split, with the byte as at least four uppercase hex digits, so 300 gives 0x0025.4.
		/// </summary>
		private static string ToHexAddress(uint bitAddress)
		{
			uint b = bitAddress >> 3;
			uint h = bitAddress % 8u;
			return string.Format("0x{0:X4}.{1}", b, h);
		}
		/// <summary>
		/// Returns null, not an empty sequence: this document has no sub-documents.
		/// </summary>
		public IEnumerable<IPrintableDocument> Documents
		{
			get
			{
				return null;
			}
		}
		public string Title
		{
			get
			{
				return "Feldbusssignale Adressliste";
			}
		}
		/// <summary>
		/// Fixed settings: the header and footer are printed, and the document is not an appendix.
		/// </summary>
		public bool PrintHeaderAndFooter
		{
			get
			{
				return true;
			}
		}
		public bool IsAppendix
		{
			get
			{
				return false;
			}
		}
		public BitmapSource Icon
		{
			get
			{
				return null;
			}
		}
	}
}
