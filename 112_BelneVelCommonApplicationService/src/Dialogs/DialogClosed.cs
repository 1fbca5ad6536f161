namespace BelneVel.Common.ApplicationServices.Dialogs {
  /// <summary>
  /// Arguments used to report back dialog results to the dialog's owner
  /// </summary>
  public delegate void DialogClosed(DialogBase dialog, object answerData);
}
