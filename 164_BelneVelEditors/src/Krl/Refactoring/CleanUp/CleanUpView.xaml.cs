/*
 * Hosts the cleanup dialog content and binds its controls to the view model passed in, which
 * becomes the DataContext.
 */
using System.Windows.Controls;

namespace BelneVel.Editors.Krl.Refactoring.CleanUp
{
  /// <summary>
  /// Interaction logic for CleanUpView.xaml
  /// </summary>
  public partial class CleanUpView : UserControl
  {
    public CleanUpView(CleanUpViewmodel viewmodel)
    {
      InitializeComponent();
      DataContext = viewmodel;
    }
  }
}
