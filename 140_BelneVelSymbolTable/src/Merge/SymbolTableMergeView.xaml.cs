namespace BelneVel.SymbolTable.Merge
{
  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for SymbolTableMergeView.xaml
  /// </summary>
  public partial class SymbolTableMergeView : UserControl
  {
    /// <summary>
    /// Creates the view control and loads its XAML content.
    /// </summary>
    public SymbolTableMergeView()
    {
     InitializeComponent();
    }
  }
}
