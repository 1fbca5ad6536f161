/*
 * WPF content of the debugging options page; the view model becomes the DataContext after the XAML
 * is loaded, so bindings resolve against it.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.Debugging.OptionPage {
  /// <summary>
  /// Interaction logic for DebuggingOptionsPageControl.xaml
  /// </summary>
  public partial class DebuggingOptionsPageControl : UserControl {
    #region Construction / Destruction
    public DebuggingOptionsPageControl(DebuggingOptionsPageViewModel viewModel) {
      InitializeComponent();

      this.DataContext = viewModel;
    }
    #endregion
  }
}
