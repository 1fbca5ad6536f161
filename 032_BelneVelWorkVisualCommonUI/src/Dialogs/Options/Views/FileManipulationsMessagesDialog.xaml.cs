using System.Windows;
using BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.Views
{
  /// <summary>
  /// Shows the problems met while changing or updating the files of an option.
  /// </summary>
  public partial class FileManipulationsMessagesDialog : Window
  {
    public FileManipulationsMessagesDialog(FileManipulationsMessagesDialogViewModel viewModel)
    {
      this.InitializeComponent();
      this.DataContext = viewModel;
    }
  }
}
