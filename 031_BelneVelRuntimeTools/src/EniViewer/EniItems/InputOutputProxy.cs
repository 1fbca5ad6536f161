/*
 * Base element for one input or output box inside a frame command's data block. It stores a fixed
 * bit range and direction and draws a half-transparent box in the upper half of the band for
 * inputs or the lower half for outputs. The box highlights on hover. Variables lazily collects the
 * process image variables of the same direction whose shifted bit offset falls inside the range.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using BelneVel.Common;
using BelneVel.Dtms.Common.Xml.Eni;

namespace BelneVel.RuntimeTools.EniViewer.EniItems
{
  public class InputOutputProxy : FrameworkElement
  {
    internal EniViewerViewModel Root
    {
      get
      {
        return this.root;
      }
    }

    private readonly EniViewerViewModel root;

    private readonly FrameCommandDataProxy owner;

    internal int BitOffset
    {
      get
      {
        return this.bitOffset;
      }
    }

    private readonly int bitOffset;

    internal int BitLength
    {
      get
      {
        return this.bitLength;
      }
    }

    private readonly int bitLength;

    private Brush currentBrush;
    private readonly Brush defaultBrush;
    private readonly Brush enterBrush;

    internal bool IsInput
    {
      get
      {
        return this.isInput;
      }
    }

    private readonly bool isInput;

    public InputOutputProxy(EniViewerViewModel root, FrameCommandDataProxy owner, int bitOffset, int bitLength, bool isInput)
    {
      // Setting ScA to 0.5 makes both brushes half transparent, so the data block underneath still
      // shows through.
      Color color = Colors.Gray;
      color.ScA = 0.5f;
      this.currentBrush = this.defaultBrush = new SolidColorBrush(color);
      color = Colors.LightCoral;
      color.ScA = 0.5f;
      this.enterBrush = new SolidColorBrush(color);
      this.root = root;
      this.owner = owner;
      this.bitOffset = bitOffset;
      this.bitLength = bitLength;
      this.isInput = isInput;
      this.root.PropertyChanged += RootPropertyChanged;
    }

    private List<Variable> variables;
    public List<Variable> Variables
    {
      get
      {
        if (this.variables == null)
        {
          // The list is filled once and cached, even when it stays empty; later changes to the ENI
          // data are not picked up.
          this.variables = new List<Variable>();

          List<Variable> vs = null;
          if (this.IsInput)
          {
            if (this.Root.EniFile.Config.ProcessImage.Inputs != null)
            {
              vs = this.Root.EniFile.Config.ProcessImage.Inputs.Variables;
            }
          }
          else
          {
            if (this.Root.EniFile.Config.ProcessImage.Outputs != null)
            {
              vs = this.Root.EniFile.Config.ProcessImage.Outputs.Variables;
            }
          }

          // A missing Inputs or Outputs section leaves vs null, so the list stays empty.
          if (vs != null)
          {
            int endBitOffset = this.BitOffset + this.BitLength;
            foreach (Variable variable in vs)
            {
              // Each BitOffs is shifted by 128 before a half-open range test: with BitOffset 200
              // and BitLength 16, BitOffs 80 (208) is kept but BitOffs 88 (216) is not.
              int address = variable.BitOffs + 128;
              if ((address >= this.BitOffset) && (address < endBitOffset))
              {
                this.variables.Add(variable);
              }
            }
          }
        }
        return this.variables;
      }
    }

    private void RootPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      this.InvalidateVisual();
    }

    protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
    {
      base.OnMouseEnter(e);

      this.currentBrush = this.enterBrush;

      this.InvalidateVisual();
    }

    protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
    {
      base.OnMouseLeave(e);

      this.currentBrush = this.defaultBrush;

      this.InvalidateVisual();
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
      base.OnRender(drawingContext);

      // Inputs fill y 120 to 150 and outputs y 150 to 180; unlike the frame command parts, no
      // MinBit is added to the x position here.
      drawingContext.DrawRectangle(
          this.currentBrush,
          new Pen(Brushes.Black, 1),
          new Rect(10 + bitOffset * this.root.BitWidth, isInput ? 120 : 150, bitLength * this.root.BitWidth, 30));
    }
  }
}
