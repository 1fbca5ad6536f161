namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels
{
  /// <summary>
  /// One row of the errors dialog: the object concerned and what went wrong with it.
  /// </summary>
  public class ErrorDetail
  {
    public string ErrorObject { get; set; }

    public string Error { get; set; }
  }
}
