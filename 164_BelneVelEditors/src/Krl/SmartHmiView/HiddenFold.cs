/*
 * A fold that starts closed, hidden and read-only, for spans the view never shows.
 */
namespace BelneVel.Editors.Krl.SmartHmiView
{
  public class HiddenFold : FoldingDescription
  {
    public HiddenFold(int startOffset, int endOffset)
      :base(startOffset, endOffset)
    {
      this.DefaultClosed = true;
      this.Hidden = true;
      this.Readonly = true;
    }
  }
}
