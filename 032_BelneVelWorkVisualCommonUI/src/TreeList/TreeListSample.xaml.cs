namespace BelneVel.WorkVisualCommonUI.TreeList
{
  using System.Windows.Controls;

  /// <summary>
  /// Logique d'interaction pour TreeListSample.xaml
  /// </summary>
  public partial class TreeListSample : UserControl
  {
    /// <summary>
    /// contructor.
    /// </summary>
    public TreeListSample()
    {
      // Builds the tree and its grid view declared in the XAML.
      this.InitializeComponent();
    }
  }
}
