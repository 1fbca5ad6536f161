/*
 * Hardware options page with no logic of its own; its controls and bindings all come from its XAML
 * markup.
 */
namespace BelneVel.SafetyConfig.WorkVisualView
{
  using System.Windows;
  using System.Windows.Controls;
  using BelneVel.CoreUtil.Attributes;
  using BelneVel.SafetyConfig.ViewModel;

  [ExcludeFromAutomaticTest]
  public partial class HardwareOptionsPage : UserControl
  {
    /// <summary> ctor() </summary>
    public HardwareOptionsPage()
    {
      // Builds the XAML-defined controls, so named elements exist only after this call.
      InitializeComponent();
    }
  }
}
