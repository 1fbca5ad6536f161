namespace BelneVel.SafetyConfig.WorkVisualView
{
  using System.Windows;
  using System.Windows.Controls;
  using BelneVel.CoreUtil.Attributes;

  [ExcludeFromAutomaticTest]
  /// <summary>
  /// Interaction logic for SpacePropertyPage82.xaml
  /// </summary>
  public partial class SpacePropertyPage82 : UserControl
  {
    /// <summary>
    /// the Ctor of the SpacePropertyPage82 window
    /// </summary>
    public SpacePropertyPage82()
    {
      // Only loads the XAML; this page has no code-behind logic.
      InitializeComponent();
    }
  }
}
