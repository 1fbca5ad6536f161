using System;
using System.Runtime.InteropServices;

namespace BelneVel.AFApplicationCore.FileAssociation
{
  /// <summary>
  /// Inform shell of changes to association functions.
  /// </summary>
  public class ShellNotification
  {
    private static uint SHCNE_ASSOCCHANGED = 0x08000000;
    private static uint SHCNF_FLUSHNOWAIT = 0x2000;
    private static uint SHCNF_IDLIST = 0;

    [DllImport("shell32.dll")]
    private static extern void SHChangeNotify(uint wEventId, uint uFlags, IntPtr dwItem1, IntPtr dwItem2);

    /// <summary>
    /// Notifies of change.
    /// </summary>
    public static void NotifyOfChange()
    {
      // The event has no items, so both item pointers are zero. FLUSHNOWAIT returns without
      // waiting for the shell to process the notification.
      SHChangeNotify(SHCNE_ASSOCCHANGED, SHCNF_IDLIST | SHCNF_FLUSHNOWAIT, IntPtr.Zero, IntPtr.Zero);
    }
  }
}
