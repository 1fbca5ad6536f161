namespace BelneVel.SafetyConfig.WorkVisualView
{
  using System.Windows;
  using System.Windows.Controls;
  using BelneVel.CoreUtil.Attributes;

  [ExcludeFromAutomaticTest]
  /// <summary>
  /// Interaction logic for SafetyStopPage82.xaml
  /// </summary>
  public partial class SafetyStopPage82 : UserControl
  {
    /// <summary>
    /// the ctor of the safetyStopPage82 window
    /// </summary>
    public SafetyStopPage82()
    {
      // Only loads the XAML; this page has no code-behind logic.
      InitializeComponent();
    }
  }
}
