/*
 * Holds one file-manipulation message for a view as four bindable values: control file, working
 * file, message text and severity. Each setter stores the value and raises a change notification
 * only when it differs from the current one, so assigning an identical value causes no UI refresh.
 */
using Syritia.Components;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels
{
  /// <summary>
  /// Adapts the <see cref="ModifiedFile"/> to display them in the view.
  /// </summary>
  public class FileManipulationMessageDetail : NotifyPropertyChanged
  {
    private string controlFile;
    private string message;
    private string workingFile;
    private MessageSeverity messageSeverity;

    public string ControlFile
    {
      get => this.controlFile;
      set
      {
        // String inequality compares by value and is case-sensitive, so a path that differs only
        // in letter case still counts as a change and notifies.
        if (value != this.controlFile)
        {
          this.controlFile = value;
          this.FirePropertyChanged(() => this.ControlFile);
        }
      }
    }

    public string Message
    {
      get => this.message;
      set
      {
        if (value != this.message)
        {
          this.message = value;
          this.FirePropertyChanged(() => this.Message);
        }
      }
    }

    public MessageSeverity MessageSeverity
    {
      get => this.messageSeverity;
      set
      {
        if (value != this.messageSeverity)
        {
          this.messageSeverity = value;
          this.FirePropertyChanged(() => this.MessageSeverity);
        }
      }
    }

    public string WorkingFile
    {
      get => this.workingFile;
      set
      {
        if (value != this.workingFile)
        {
          this.workingFile = value;
          this.FirePropertyChanged(() => this.WorkingFile);
        }
      }
    }
  }
}
