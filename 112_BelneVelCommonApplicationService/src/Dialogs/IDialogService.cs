using BelneVel.Common.ApplicationServices.Interfaces.Dialogs;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.Common.ApplicationServices.Dialogs {
  /// <summary>
  /// Shows message boxes and the busy state of the application.
  /// </summary>
  public interface IDialogService {
    /// <summary>
    /// Shows a modal message box; caption and message are resource keys read through the accessor.
    /// </summary>
    /// <returns>The button the user clicked.</returns>
    MessageBoxButtons ModalMessageBox(IResourceAccessor resourceAccessor, string shortCaptionKey, MessageBoxSymbol messageSymbol, MessageBoxButtons messageButtons, string shortMessageKey, params object[] messageKeyParameters);

    /// <summary>
    /// Shows a modal message box with the given answers.
    /// </summary>
    /// <returns>The answer the user chose.</returns>
    DialogAnswer ModalMessageBox(IResourceAccessor resourceAccessor, string shortCaptionKey, MessageBoxSymbol messageSymbol, DialogAnswer[] dialogAnswers, string shortMessageKey, params object[] messageKeyParameters);

    void BeginBusy(bool showBoxImmediately);

    void EndBusy();
  }
}
