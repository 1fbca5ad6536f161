/*
 * Draws the 10-byte block that precedes a frame command's data, labelled with a command mnemonic
 * and address, plus a rotated bit address label above its left edge. Like the footer, it reads the
 * owning FrameCommandProxy's FrameCommand and the view model's MinBit and BitWidth. It redraws on
 * any view model property change and turns pink with a red label while hovered. The header box
 * ends exactly where the data begins, and FrameCommandProxy's outline starts at the same bit.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace BelneVel.RuntimeTools.EniViewer.EniItems
{
  public class FrameCommandHeaderProxy : FrameworkElement
  {
    private readonly FrameCommandProxy owner;
    private readonly EniViewerViewModel root;

    internal FrameCommandProxy Owner
    {
      get
      {
        return this.owner;
      }
    }

    private Brush currentTextBrush;
    private Brush currentBrush;
    private readonly Brush defaultTextBrush;
    private readonly Brush defaultBrush;

    public FrameCommandHeaderProxy(EniViewerViewModel root, FrameCommandProxy owner)
    {
      // Both brush pairs start from the same defaults; the readonly copies let OnMouseLeave undo
      // the hover colours.
      this.currentBrush = this.defaultBrush = Brushes.WhiteSmoke;
      this.currentTextBrush = this.defaultTextBrush = Brushes.Black;
      this.owner = owner;
      this.root = root;
      this.root.PropertyChanged += RootPropertyChanged;
    }

    protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
    {
      base.OnMouseEnter(e);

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

    private void RootPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      this.InvalidateVisual();
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
      base.OnRender(drawingContext);

      // The header sits 10 bytes before InputOffs: with MinBit 0 and InputOffs 26 it starts at (26
      // - 10) * 8 = 128 and, being 80 bits long, ends at 208, the first data bit.
      int bitOffset = this.root.MinBit + (this.owner.FrameCommand.InputOffs - 10) * 8;
      int bitLength = 10 * 8;

      drawingContext.DrawRectangle(
          this.currentBrush,
          new Pen(Brushes.Black, 1),
          new Rect(10 + bitOffset * this.root.BitWidth, 120, bitLength * this.root.BitWidth, 60));

      string s;
      // Command codes 0 to 14 map to fixed mnemonics; any other code is shown as its number in
      // invariant culture.
      switch (owner.FrameCommand.Cmd)
      {
        case 0:
          s = "NOP";
          break;
        case 1:
          s = "APRD";
          break;
        case 2:
          s = "APWR";
          break;
        case 3:
          s = "APRW";
          break;
        case 4:
          s = "FPRD";
          break;
        case 5:
          s = "FPWR";
          break;
        case 6:
          s = "FPRW";
          break;
        case 7:
          s = "BRD";
          break;
        case 8:
          s = "BWR";
          break;
        case 9:
          s = "BRW";
          break;
        case 10:
          s = "LRD";
          break;
        case 11:
          s = "LWR";
          break;
        case 12:
          s = "LRW";
          break;
        case 13:
          s = "ARMW";
          break;
        case 14:
          s = "FRMW";
          break;
        default:
          s = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", owner.FrameCommand.Cmd);
          break;
      }

      // Codes 10, 11 and 12 show only Addr as eight hex digits; every other code, including
      // unknown ones, shows Ado as four hex digits, then '@' and Addr in its default format, so
      // Cmd 4 with Ado 0x1000 and Addr 1001 gives "FPRD 0x1000@1001".
      switch (owner.FrameCommand.Cmd)
      {
        case 10:
        case 11:
        case 12:
          s = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} 0x{1:X8}", s, owner.FrameCommand.Addr);
          break;
        default:
          s = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} 0x{1:X4}@{2}", s, owner.FrameCommand.Ado, owner.FrameCommand.Addr);
          break;
      }

      FormattedText frameCommand = new FormattedText(s,
                          System.Globalization.CultureInfo.InvariantCulture,
                          System.Windows.FlowDirection.LeftToRight,
                          Constants.DefaultTypeface,
                          Constants.BitFontSize,
                          Brushes.Black);
      frameCommand.TextAlignment = TextAlignment.Left;
      // The label is centred on the box's midpoint and on y 150; nothing clips or shrinks it, so a
      // long label can extend past the box edges.
      drawingContext.DrawText(
          frameCommand,
          new Point(
              10 + (bitOffset + bitLength / 2) * this.root.BitWidth - frameCommand.Width / 2,
              150 - frameCommand.Height / 2));

      FormattedText addressInformation = new FormattedText(Extensions.ToAddressString(bitOffset),
                          System.Globalization.CultureInfo.InvariantCulture,
                          System.Windows.FlowDirection.LeftToRight,
                          Constants.DefaultTypeface,
                          Constants.BitFontSize,
                          currentTextBrush);
      addressInformation.TextAlignment = TextAlignment.Left;
      // Same rotated label as the footer: -90 degrees about the box's left edge at y 110, undone
      // by the Pop below.
      System.Windows.Media.RotateTransform rotateTransform = new RotateTransform();
      rotateTransform.Angle = -90;
      rotateTransform.CenterX = 10 + bitOffset * this.root.BitWidth;
      rotateTransform.CenterY = 110;
      drawingContext.PushTransform(rotateTransform);
      drawingContext.DrawText(
          addressInformation,
          new Point(10 + bitOffset * this.root.BitWidth, 110));
      drawingContext.Pop();
    }
  }
}
