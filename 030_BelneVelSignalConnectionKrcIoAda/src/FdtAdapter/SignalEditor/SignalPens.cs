/*
 * Creates the pens and brushes for drawing signals in pairs: a normal one and a brightened variant
 * made with BrightenIf(true). They are built from the system control-text and gray-text colours
 * and from orange. The owner must call Dispose to free all ten GDI objects. The fields are
 * readonly, so the set cannot be swapped after construction.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalEditor
{
  using System;
  using System.Drawing;

  internal sealed class SignalPens : IDisposable
  {
    public readonly Brush BackBrush, BackBrushBright;
    public readonly Pen BorderPen, BorderPenBright;
    public readonly Pen GridPen, GridPenBright;
    public readonly Brush TextBrush, TextBrushBright;

    public readonly Pen ThickPen, ThickPenBright;

    public SignalPens()
    {
      Color borderColor = SystemColors.ControlText;
      Color borderColorBright = SystemColors.ControlText.BrightenIf(true);

      // The thick pens have width 3; the other pens use the default width.
      this.ThickPen = new Pen(borderColor, 3.0f);
      this.ThickPenBright = new Pen(borderColorBright, 3.0f);
      this.BorderPen = new Pen(borderColor);
      this.BorderPenBright = new Pen(borderColorBright);
      this.GridPen = new Pen(SystemColors.GrayText);
      this.GridPenBright = new Pen(SystemColors.GrayText.BrightenIf(true));
      this.BackBrush = new SolidBrush(Color.Orange);
      this.BackBrushBright = new SolidBrush(Color.Orange.BrightenIf(true));
      this.TextBrush = new SolidBrush(borderColor);
      this.TextBrushBright = new SolidBrush(borderColorBright);
    }

    public void Dispose()
    {
      this.ThickPen.Dispose();
      this.ThickPenBright.Dispose();
      this.BorderPen.Dispose();
      this.BorderPenBright.Dispose();
      this.GridPen.Dispose();
      this.GridPenBright.Dispose();
      this.BackBrush.Dispose();
      this.BackBrushBright.Dispose();
      this.TextBrush.Dispose();
      this.TextBrushBright.Dispose();
    }
  }
}
