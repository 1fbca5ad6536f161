/*
 * Draws the trailing 16-bit block that follows a frame command's data. It shows the command's Cnt
 * value centred in a box, with a rotated bit address label above the box's left edge. The position
 * comes from the owning FrameCommandProxy's FrameCommand and from the shared view model's MinBit
 * and BitWidth. Any property change on the view model therefore triggers a redraw. Hovering turns
 * the box light pink and the label red until the mouse leaves.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace BelneVel.RuntimeTools.EniViewer.EniItems
{
  public class FrameCommandFooterProxy : FrameworkElement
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

    public FrameCommandFooterProxy(EniViewerViewModel root, FrameCommandProxy owner)
    {
      // The defaults are kept so OnMouseLeave can restore them after the hover colours.
      this.currentBrush = this.defaultBrush = Brushes.WhiteSmoke;
      this.currentTextBrush = this.defaultTextBrush = Brushes.Black;
      this.owner = owner;
      this.root = root;
      // Geometry depends on view model values such as MinBit and BitWidth, so the element redraws
      // on every property change; the handler is never detached here.
      this.root.PropertyChanged += RootPropertyChanged;
    }

    private void RootPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      this.InvalidateVisual();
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

    protected override void OnRender(DrawingContext drawingContext)
    {
      base.OnRender(drawingContext);

      // The footer starts right after the data: for MinBit 0, InputOffs 26 and DataLength 4 this
      // gives 0 + (26 + 4) * 8 = 240.
      int bitOffset = this.root.MinBit + (this.owner.FrameCommand.InputOffs + owner.FrameCommand.DataLength) * 8;
      // Fixed two-byte width, the same for every command.
      int bitLength = 16;

      // All frame command boxes share the band from y 120 to 180; x is 10 plus the bit position
      // times BitWidth.
      drawingContext.DrawRectangle(
          this.currentBrush,
          new Pen(Brushes.Black, 1),
          new Rect(10 + bitOffset * this.root.BitWidth, 120, bitLength * this.root.BitWidth, 60));

      FormattedText frameCommandCounter = new FormattedText(string.Format(CultureInfo.InvariantCulture, "{0}", this.owner.FrameCommand.Cnt),
                          System.Globalization.CultureInfo.InvariantCulture,
                          System.Windows.FlowDirection.LeftToRight,
                          Constants.DefaultTypeface,
                          Constants.BitFontSize,
                          Brushes.Black);
      frameCommandCounter.TextAlignment = TextAlignment.Left;
      // The counter is centred horizontally on the box's midpoint and vertically on y 150, the
      // middle of the band.
      drawingContext.DrawText(
          frameCommandCounter,
          new Point(
              10 + (bitOffset + bitLength / 2) * this.root.BitWidth - frameCommandCounter.Width / 2,
              150 - frameCommandCounter.Height / 2));

      FormattedText addressInformation = new FormattedText(Extensions.ToAddressString(bitOffset),
                          System.Globalization.CultureInfo.InvariantCulture,
                          System.Windows.FlowDirection.LeftToRight,
                          Constants.DefaultTypeface,
                          Constants.BitFontSize,
                          currentTextBrush);
      addressInformation.TextAlignment = TextAlignment.Left;
      // Rotating by -90 degrees around the box's left edge at y 110 makes the address text run
      // upward from just above the box; the Pop below must follow to undo the transform for later
      // drawing.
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
