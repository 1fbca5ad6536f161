/*
 * Collects a profile name in a dialog, reporting Cancel as a false DialogResult and OK as true,
 * and clears and focuses the name box each time it loads.
 */
using System.Windows;
using System.Windows.Controls;
using BelneVel.Controls.DialogBase;

namespace BelneVel.BrisaLio.OptionPackages.Views
{
  public partial class CreateProfileDialog : DialogBase
  {
    public CreateProfileDialog()
    {
      InitializeComponent();
    }

    private void CloseDialogButton_OnClick(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
    }

    private void OkDialogButton_OnClick(object sender, RoutedEventArgs e)
    {
      DialogResult = true;

    }

    private void CreateProfileDialog_OnLoaded(object sender, RoutedEventArgs e)
    {
      profileNameTextBox.Text = string.Empty;
      profileNameTextBox.Focus();
    }
  }
}
