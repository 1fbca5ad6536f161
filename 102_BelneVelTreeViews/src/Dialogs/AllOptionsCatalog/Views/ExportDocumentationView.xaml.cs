/*
 * Code-behind for a dialog window that builds its markup-defined content when it is constructed
 * and closes itself when its close button is clicked.
 */
using System.Windows;
using BelneVel.Controls.DialogBase;

namespace BelneVel.TreeViews.Dialogs.AllOptionsCatalog.Views
{
  /// <summary>
  /// Interaction logic for ExportDocumentationView.xaml
  /// </summary>
  public partial class ExportDocumentationView : DialogBase
  {
    public ExportDocumentationView()
    {
      this.InitializeComponent();
    }

    private void CloseButtonClick(object sender, RoutedEventArgs e)
    {
      this.Close();
    }
  }
}
