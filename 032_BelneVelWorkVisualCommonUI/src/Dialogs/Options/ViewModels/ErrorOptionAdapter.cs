using BelneVel.AtomsServices.OptionHandling.Contracts;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels
{
  /// <summary>
  /// Adapts the options that caused errors to display them in the view.
  /// </summary>
  public class ErrorOptionAdapter : OptionAdapterBase
  {
    private readonly OptionError error;

    /// <summary>
    /// The base constructor reads the error's message formatters, so a null error throws
    /// NullReferenceException before the constructor body runs.
    /// </summary>
    public ErrorOptionAdapter(OptionError error)
      : base(error.MessageFormatter.Message, error.AdditionalInformationFormatter.Message)
    {
      this.error = error;
      // Error entries never list modified files.
      this.HasModifiedFiles = false;
    }

    public OptionErrorType DetailOptionType => this.error.OptionErrorType;
  }
}
