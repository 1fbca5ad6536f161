/*
 * Marks where the telegram starts: a vertical line at bit MinBit across the band from y 120 to
 * 180, with that bit's address written rotated above it. Unlike the frame command parts, it
 * belongs to a CyclicProxy and draws no box. Hovering turns both the line and the label red. Any
 * view model property change redraws it.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace BelneVel.RuntimeTools.EniViewer.EniItems
{
  public class TelegramHeaderProxy : FrameworkElement
  {
    private readonly EniViewerViewModel root;
    private readonly CyclicProxy owner;

    private Brush currentBrush;
    private readonly Brush defaultBrush;
    private Brush currentTextBrush;
    private readonly Brush defaultTextBrush;

    internal CyclicProxy Owner
    {
      get
      {
        return this.owner;
      }
    }

    public TelegramHeaderProxy(EniViewerViewModel root, CyclicProxy owner)
    {
      // Line and text both default to black; the defaults are kept so OnMouseLeave can restore
      // them.
      this.currentBrush = this.defaultBrush = Brushes.Black;
      this.currentTextBrush = this.defaultTextBrush = Brushes.Black;
      this.root = root;
      this.owner = owner;

      this.root.PropertyChanged += RootPropertyChanged;
    }

    private void RootPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      this.InvalidateVisual();
    }

    protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
    {
      base.OnMouseEnter(e);

      this.currentBrush = Brushes.Red;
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

      // Only MinBit places the marker, so it moves whenever the view model's MinBit or BitWidth
      // changes.
      int bitOffset = this.root.MinBit;
      drawingContext.DrawLine(
          new Pen(this.currentBrush, 1),
          new Point(10 + bitOffset * this.root.BitWidth, 120),
          new Point(10 + bitOffset * this.root.BitWidth, 180));

      FormattedText addressInformation = new FormattedText(Extensions.ToAddressString(bitOffset),
                          System.Globalization.CultureInfo.InvariantCulture,
                          System.Windows.FlowDirection.LeftToRight,
                          Constants.DefaultTypeface,
                          Constants.BitFontSize,
                          this.currentTextBrush);
      addressInformation.TextAlignment = TextAlignment.Left;
      // A -90 degree rotation about (x, 110) makes the address run upward from just above the
      // line's top; the Pop below restores the context.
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
