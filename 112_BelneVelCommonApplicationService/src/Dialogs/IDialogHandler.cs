namespace BelneVel.Common.ApplicationServices.Dialogs {
  /// <summary>
  /// Helper interface that connects the logical dialog described by a view model with the visual representation of a dialog.
  /// The provided information and methods should be enough to ensure keyboard navigation is properly handled and user
  /// can operate the generated dialog in a fashion similar to binary dialog in our applications.
  /// </summary>
  public interface IDialogHandler {
    /// <summary>
    /// Closes a dialog after adding the specified response data
    /// </summary>
    /// <param name="answerData">The answer data to send back to the dialog's owner</param>
    void Close(object answerData);

    /// <summary>
    /// Gets a value indicating whether this handler represents the currently active dialog
    /// </summary>
    bool IsActive { get; }
  }
}
