namespace BelneVel.SafetyConfig.WorkVisualView
{
  using System.Windows;
  using System.Windows.Controls;
  using BelneVel.CoreUtil.Attributes;

  [ExcludeFromAutomaticTest]
  /// <summary>
  /// Interaction logic for ReferencePositionPage82.xaml
  /// </summary>
  public partial class ReferencePositionPage82 : UserControl
  {
    /// <summary>
    /// the ctor of the ReferencePositionPage82 window
    /// </summary>
    public ReferencePositionPage82()
    {
      // Only loads the XAML; this page has no code-behind logic.
      InitializeComponent();
    }
  }
}
