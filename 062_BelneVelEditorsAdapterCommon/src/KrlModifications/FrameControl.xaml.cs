/*
 * Code-behind for a user control in which a focused text box selects all its text, so typing
 * replaces the old value.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications
{
  using System.Windows;
  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for FrameControl.xaml.
  /// </summary>
  public partial class FrameControl : UserControl
  {
    #region Constructors

    public FrameControl()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Methods

    private void OnGotFocus(object sender, RoutedEventArgs e)
    {
      // A sender that is not a TextBox is ignored.
      TextBox textBox = sender as TextBox;
      textBox?.SelectAll();
    }

    #endregion
  }
}
