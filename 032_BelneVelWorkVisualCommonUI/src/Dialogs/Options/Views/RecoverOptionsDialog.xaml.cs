using System.Windows;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.Views
{
  /// <summary>
  /// Lists the options recovered from earlier versions and asks whether to open the extension
  /// manager on them: Yes gives true, No false.
  /// </summary>
  public partial class RecoverOptionsDialog : Window
  {
    public RecoverOptionsDialog()
    {
      this.InitializeComponent();
    }

    private void YesClick(object sender, RoutedEventArgs e)
    {
      this.DialogResult = true;
    }

    private void NoClick(object sender, RoutedEventArgs e)
    {
      this.DialogResult = false;
    }
  }
}
