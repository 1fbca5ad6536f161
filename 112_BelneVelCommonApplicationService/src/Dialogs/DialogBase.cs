using System.Windows.Controls;

namespace BelneVel.Common.ApplicationServices.Dialogs {
  /// <summary>
  /// Base of the dialog contents shown through the dialog service.
  /// </summary>
  public class DialogBase : UserControl {
  }
}
