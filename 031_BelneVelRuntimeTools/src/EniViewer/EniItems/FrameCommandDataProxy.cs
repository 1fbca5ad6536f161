/*
 * Draws a frame command's area as a rectangle spanning the input and output rows, with byte
 * dividers and a rotated start-address label, and highlights it while the mouse hovers. It also
 * builds the command's input/output proxies: whole-area proxies for most command codes, or, for
 * codes 10 to 12, per-slave logical mappings found by scanning each slave's init commands. Any
 * view-model property change forces a redraw, so zooming through BitWidth rescales the drawing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Media;
using BelneVel.Dtms.Common.Xml.Eni;

namespace BelneVel.RuntimeTools.EniViewer.EniItems
{
	/// <summary>
	/// Draws the data area of a frame command.
	/// </summary>
	public class FrameCommandDataProxy : FrameworkElement
	{
		private readonly FrameCommandProxy owner;
		private readonly EniViewerViewModel root;
		private Brush currentTextBrush;
		private Brush currentBrush;
		private readonly Brush defaultTextBrush;
		private readonly Brush defaultBrush;
		private List<InputOutputProxy> inputOutputs;

		internal FrameCommandProxy Owner
		{
			get
			{
				return this.owner;
			}
		}

		#region Logical input outputs
		/// <summary>
		/// Built once from FrameCommand.Cmd: 1, 4 and 7 add one proxy flagged true, 2, 5 and 8 add
		/// one flagged false, and 3, 6, 9, 13 and 14 add both. Each covers DataLength * 8 bits from
		/// MinBit + InputOffs * 8; any other code leaves the list empty.
		/// </summary>
		internal List<InputOutputProxy> InputsOutputs
		{
			get
			{
				if (this.inputOutputs == null)
				{
					this.inputOutputs = new List<InputOutputProxy>();
					switch (this.owner.FrameCommand.Cmd)
					{
						case 10:
						case 11:
						case 12:
							// The field passed here is the list being cached, so mappings land in
							// it directly.
							this.AddInputsOutputs(inputOutputs);
							break;
						case 1:
						case 4:
						case 7:
							this.inputOutputs.Add(new SimpleInputOutputProxy(
								this.root,
								this,
								this.root.MinBit + (this.owner.FrameCommand.InputOffs * 8),
								this.owner.FrameCommand.DataLength * 8,
								true));
							break;
						case 2:
						case 5:
						case 8:
							this.inputOutputs.Add(new SimpleInputOutputProxy(
								this.root,
								this,
								this.root.MinBit + (this.owner.FrameCommand.InputOffs * 8),
								this.owner.FrameCommand.DataLength * 8,
								false));
							break;
						case 3:
						case 6:
						case 9:
						case 13:
						case 14:
							this.inputOutputs.Add(new SimpleInputOutputProxy(
								this.root,
								this,
								this.root.MinBit + (this.owner.FrameCommand.InputOffs * 8),
								this.owner.FrameCommand.DataLength * 8,
								true));
							this.inputOutputs.Add(new SimpleInputOutputProxy(
								this.root,
								this,
								this.root.MinBit + (this.owner.FrameCommand.InputOffs * 8),
								this.owner.FrameCommand.DataLength * 8,
								false));
							break;
					}
				}

				return this.inputOutputs;
			}
		}

		private void AddInputsOutputs(List<InputOutputProxy> inputOutputs)
		{
			// The window runs from Addr to Addr + DataLength, and the match below includes the
			// start but not the end.
			int minAdress = this.owner.FrameCommand.Addr;
			int maxAdress = this.owner.FrameCommand.Addr + this.owner.FrameCommand.DataLength;

			// For all slaves.
			foreach (Slave slave in this.root.EniFile.Config.Slaves)
			{
				// For all sync managers.
				for (int i = 0; i <= 15; i++)
				{
					// The 16 Ado values checked per slave are 1536, 1552 and so on, 16 apart, up
					// to 1776.
					int ado = 1536 + (i * 16);

					InitCommand ipsApCommand = null;
                    // When several commands match, the last in the list wins; commands for the PS
                    // transition are preferred, and IP ones are searched only when no PS match
                    // exists.
                    foreach (InitCommand initCommand in slave.InitCommands)
					{
						if (initCommand.Transitions.Contains("PS") && (initCommand.Ado == ado))
						{
							ipsApCommand = initCommand;
						}
					}

					if (ipsApCommand == null)
					{
						// For all initCommand.
						foreach (InitCommand initCommand in slave.InitCommands)
						{
							if (initCommand.Transitions.Contains("IP") && (initCommand.Ado == ado))
							{
								ipsApCommand = initCommand;
							}
						}
					}

					// If an initCommand has been found.
					if (ipsApCommand != null)
					{
						// Data read here: bytes 0–3 address, 4–5 length, 6 start bit, 7 end bit,
						// 8–9 physical start address, 10 swc, 11 direction, all little-endian.
						int address = ipsApCommand.Data.ReadInteger(0);
						// If this mapping is used.
						if ((address >= minAdress) && (address < maxAdress))
						{
							// The start bit becomes MinBit + (InputOffs + address - Addr) * 8 +
							// bitOffset, and the bit count is length * 8 - bitOffset - (7 -
							// endBitOffset); e.g. length 2, bitOffset 3 and endBitOffset 4 give 16
							// - 3 - 3 = 10 bits.
							int length = ipsApCommand.Data.ReadInteger(4, 2);
							int bitOffset = ipsApCommand.Data.ReadInteger(6, 1);
							int endBitOffset = ipsApCommand.Data.ReadInteger(7, 1);
							int physicalStartAddress = ipsApCommand.Data.ReadInteger(8, 2);
							int swc = ipsApCommand.Data.ReadInteger(10, 1);
							int direction = ipsApCommand.Data.ReadInteger(11, 1);

							string slaveInputOutputAddress = string.Format("0x{0:X8}.{1}", address, bitOffset);
							// The end label names the last byte with the end bit; e.g. address
							// 0x1000, length 2 and end bit 4 give "0x00001001.4".
							string slaveInputOutputEndAddress = string.Format("0x{0:X8}.{1}", address + length - 1, endBitOffset);

							string syncManagerAddress = string.Format("0x{0:X4}.{1}", physicalStartAddress, swc);
							// The end passed is exclusive, so the overlap test sees the physical
							// range [start, start + length).
							string syncManagers = this.GetSyncManagers(slave, physicalStartAddress, physicalStartAddress + length);

							// Bit 0 of direction adds an input proxy and bit 1 an output proxy;
							// with both bits set the mapping appears twice.
							if ((direction & 0x01) == 0x01)
							{
								// Input.
								var inputOutput = new LogicalInputOutputProxy(
									this.root,
									this,
									slave,
									ipsApCommand,
									i,
									this.root.MinBit + ((this.owner.FrameCommand.InputOffs + address - minAdress) * 8) + bitOffset,
									(length * 8) - bitOffset - (7 - endBitOffset),
									true /* input or output */,
									slaveInputOutputAddress,
									slaveInputOutputEndAddress,
									syncManagerAddress,
									syncManagers);
								inputOutputs.Add(inputOutput);
							}

							if ((direction & 0x02) == 0x02)
							{
								// Output.
								var inputOutput = new LogicalInputOutputProxy(
									this.root,
									this,
									slave,
									ipsApCommand,
									i,
									this.root.MinBit + ((this.owner.FrameCommand.InputOffs + address - minAdress) * 8) + bitOffset,
									(length * 8) - bitOffset - (7 - endBitOffset),
									false /* input or output */,
									slaveInputOutputAddress,
									slaveInputOutputEndAddress,
									syncManagerAddress,
									syncManagers);
								inputOutputs.Add(inputOutput);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the space-separated indices 0 to 15 of each Ado slot (2048 + i * 8) whose
		/// configured range overlaps [minAddress, maxAddress), e.g. "0 2", or an empty string when
		/// none overlap. Commands are chosen with the same PS-then-IP, last-match rule.
		/// </summary>
		private string GetSyncManagers(Slave slave, int minAddress, int maxAddress)
		{
			StringBuilder syncManager = new StringBuilder();

			// For all sync managers.
			for (int i = 0; i <= 15; i++)
			{
				int ado = 2048 + (i * 8);

				InitCommand ipsApCommand = null;
				foreach (InitCommand initCommand in slave.InitCommands)
				{
					if (initCommand.Transitions.Contains("PS") && (initCommand.Ado == ado))
					{
						ipsApCommand = initCommand;
					}
				}

				if (ipsApCommand == null)
				{
					// For all initCommand.
					foreach (InitCommand initCommand in slave.InitCommands)
					{
						if (initCommand.Transitions.Contains("IP") && (initCommand.Ado == ado))
						{
							ipsApCommand = initCommand;
						}
					}
				}

				// If an initCommand has been found.
				if (ipsApCommand != null)
				{
					int address = ipsApCommand.Data.ReadInteger(0, 2);
					// length here holds the exclusive end address: the start plus the 2-byte size
					// read at offset 2.
					int length = address + ipsApCommand.Data.ReadInteger(2, 2);

					// Testing in both orders catches any partial overlap; e.g. for [100, 110)
					// against [105, 120), 100 is not inside, but 110 lies in (105, 120], so the
					// slot is listed.
					if (Test(minAddress, maxAddress, address, length) ||
						Test(address, length, minAddress, maxAddress))
					{
						syncManager.AppendFormat("{0} ", i);
					}
				}
			}

			if (syncManager.Length > 0)
			{
				// Drops the trailing space left after the last index.
				syncManager.Length -= 1;
			}

			return syncManager.ToString();
		}

		/// <summary>
		/// True when x1 lies in [y1, y2) or x2 lies in (y1, y2]. One call alone does not report a y
		/// range lying strictly inside the x range, which is why callers test both orders.
		/// </summary>
		private bool Test(int x1, int x2, int y1, int y2)
		{
			if ((y1 <= x1) && (x1 < y2))
			{
				return true;
			}

			if ((y1 < x2) && (x2 <= y2))
			{
				return true;
			}

			return false;
		}
		#endregion

		public FrameCommandDataProxy(EniViewerViewModel root, FrameCommandProxy owner)
		{
			this.defaultBrush = this.currentBrush = Brushes.White;
			this.defaultTextBrush = this.currentTextBrush = Brushes.Black;

			this.owner = owner;
			this.root = root;
			// The subscription makes any view-model property change, not only BitWidth, redraw
			// this element.
			this.root.PropertyChanged += this.RootPropertyChanged;
		}

		private void RootPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.InvalidateVisual();
		}

		protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
		{
			base.OnMouseEnter(e);
			// OnRender reads the hover brushes, so InvalidateVisual is needed for them to appear.
			this.currentBrush = Brushes.LightPink;
			this.currentTextBrush = Brushes.Red;
			this.InvalidateVisual();
		}

		protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			this.currentBrush = this.defaultBrush;
			this.currentTextBrush = this.defaultTextBrush;
			this.InvalidateVisual();
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);

			// Draw a rectangle for the frame command.
			int address = this.Owner.FrameCommand.InputOffs * 8 + this.root.MinBit;
			int length = this.Owner.FrameCommand.DataLength * 8;

			// Mittelteil des Inputbereichs.
			drawingContext.DrawRectangle(
			   this.currentBrush,
			   null,
			   new Rect(
				   Constants.Border + (address * this.root.BitWidth),
				   Constants.InputTop,
				   length * this.root.BitWidth,
				   Constants.InputOutputHeight));

			// Mittellinie des Inputbereichs.
			drawingContext.DrawLine(
				new Pen(Brushes.Black, 0.5),
				new Point(Constants.Border + (address * this.root.BitWidth), Constants.InputBottomOutputTop),
				new Point(Constants.Border + ((address + (this.Owner.FrameCommand.DataLength * 8)) * this.root.BitWidth), Constants.InputBottomOutputTop));

			// Byte dividers inside.
			for (int i = 1; i < this.Owner.FrameCommand.DataLength; i++)
			{
				// One divider per byte boundary, DataLength - 1 in all, crossing both rows.
				drawingContext.DrawLine(
					new Pen(Brushes.Black, 0.5),
					new Point(Constants.Border + ((address + (i * 8)) * this.root.BitWidth), Constants.InputTop),
					new Point(Constants.Border + ((address + (i * 8)) * this.root.BitWidth), Constants.OutputBottom));
			}

			// Den Rahmen des Inputs zeichnen.
			drawingContext.DrawRectangle(
			   null,
			   new Pen(Brushes.Black, 1),
			   new Rect(
				   Constants.Border + (address * this.root.BitWidth),
				   Constants.InputTop,
				   length * this.root.BitWidth,
				   Constants.InputOutputHeight));

			// Eine Beschriftung hinschreiben.
			FormattedText formattedText = new FormattedText(
				address.ToAddressString(),
				CultureInfo.InvariantCulture,
				FlowDirection.LeftToRight,
				Constants.DefaultTypeface,
				Constants.BitFontSize,
				this.currentTextBrush);
			formattedText.TextAlignment = TextAlignment.Left;
			RotateTransform rotateTransformInput = new RotateTransform();
			rotateTransformInput.Angle = -90;
			// Rotating -90 degrees about the label's own anchor at TextPosY makes the text run
			// upward into the space reserved above the input row.
			rotateTransformInput.CenterX = Constants.Border + (address * this.root.BitWidth);
			rotateTransformInput.CenterY = Constants.TextPosY;
			drawingContext.PushTransform(rotateTransformInput);
			drawingContext.DrawText(formattedText, new Point(Constants.Border + (address * this.root.BitWidth), Constants.TextPosY));
			drawingContext.Pop();
        }
    }
}
