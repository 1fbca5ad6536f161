using System.Windows;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.Views
{
  /// <summary>
  /// Lists what an option operation does and asks the user to go on; OK is refused while an error blocks it.
  /// </summary>
  public partial class OptionMessageDialog : Window
  {
    public OptionMessageDialog()
    {
      this.InitializeComponent();
    }

    private void OkClick(object sender, RoutedEventArgs e)
    {
      var viewModel = this.DataContext as ViewModels.OptionMessageDialogViewModel;
      this.DialogResult = viewModel == null || !viewModel.IsBlocking;
    }
  }
}
