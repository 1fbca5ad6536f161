/*
 * A Panel that paints itself through an optimized double buffer, with all painting done in
 * WM_PAINT.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalEditor
{
  using System.Windows.Forms;

  internal class DoubleBufferPanel : Panel
  {
    public DoubleBufferPanel()
    {
      this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
    }
  }
}
