/*
 * Opens AddPropertyDialog for the node of a PropertiesNodeModel DataContext and calls Commit only
 * when the dialog returns true; any other DataContext makes the button do nothing.
 */
namespace BelneVel.RuntimeTools.PropertiesNodeEditor
{
  using System.Windows;
  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for PropertiesNodeEditorView.xaml
  /// </summary>
  public partial class PropertiesNodeEditorView
  {
    public PropertiesNodeEditorView()
    {
      this.InitializeComponent();
    }

    private void AddProperty(object sender, RoutedEventArgs e)
    {
      var model = (this.DataContext as PropertiesNodeModel);
      if (model != null)
      {
        var window = new AddPropertyDialog(model.Node);
        bool? result = window.ShowDialog();
        if (result.HasValue && result.Value)
        {
          window.Commit();
        }
      }
    }
  }
}
