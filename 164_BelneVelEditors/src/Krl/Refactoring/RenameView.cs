/*
 * Rename dialog window that registers itself with its view model so the view model can close it.
 * When loaded, it focuses the new-name box and selects its text. On closing, it copies the view
 * model's Result into DialogResult.
 */
using System.ComponentModel;
using System.Windows;

namespace BelneVel.Editors.Krl.Refactoring
{
  /// <summary>
  /// Interaction logic for RenameView.xaml
  /// </summary>
  public partial class RenameView : IRenamerView
  {
    public RenameView(RenameViewModel viewModel)
    {
      InitializeComponent();
      DataContext = viewModel;
      viewModel.View = this;
      Loaded += RenameViewLoaded;
    }

    protected override void OnClosing(CancelEventArgs e)
    {
      var model = DataContext as RenameViewModel;
      if (model != null)
      {
        DialogResult = model.Result;
      }

      base.OnClosing(e);
    }

    private void RenameViewLoaded(object sender, RoutedEventArgs e)
    {
      newNameTextBox.Focus();
      newNameTextBox.SelectAll();
    }

    void IRenamerView.Close()
    {
      Close();
    }
  }
}
