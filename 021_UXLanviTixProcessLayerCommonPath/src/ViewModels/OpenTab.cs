/*
 * Identifies which of the two teach tabs, quick or expert, is open.
 */
namespace UX.LanviTix.ProcessLayer.Common.Path.ViewModels
{
  public enum OpenTab
  {
    Quick,
    Expert
  }
}
