using System.Windows;
using BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.Views
{
  /// <summary>
  /// Lists errors, one row per object; the column titles come from the view model.
  /// </summary>
  public partial class ErrorsDialog : Window
  {
    public ErrorsDialog()
    {
      this.InitializeComponent();
      this.DataContextChanged += (sender, e) =>
      {
        var viewModel = e.NewValue as ErrorsDialogViewModel;
        if (viewModel != null)
        {
          this.errorObjectColumn.Header = viewModel.ColumnErrorObject;
          this.errorColumn.Header = viewModel.ColumnError;
        }
      };
    }
  }
}
