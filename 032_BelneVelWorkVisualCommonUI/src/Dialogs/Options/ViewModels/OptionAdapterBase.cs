using BelneVel.CoreUtil.Windows;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels
{
  /// <summary>
  /// Adapts the option informations to display them in the view.
  /// </summary>
  public abstract class OptionAdapterBase : NotifyPropertyChanged
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="OptionAdapterBase"/> class.
    /// </summary>
    protected OptionAdapterBase(string message, string additionalInformation)
    {
      this.AdditionalInformation = additionalInformation;
      this.Message = message;
      // The flag is fixed at construction, because AdditionalInformation has only a private
      // setter.
      this.HasAdditionalInformation = !string.IsNullOrEmpty(additionalInformation);
    }

    public string AdditionalInformation { get; private set; }

    public bool HasAdditionalInformation { get; private set; }

    public string Message { get; private set; }

    /// <summary>
    /// Got OptionAdapterType
    /// </summary>
    public string OptionAdapterType => this.GetType().ToString();

    public bool HasModifiedFiles { get; protected set; }
  }
}
