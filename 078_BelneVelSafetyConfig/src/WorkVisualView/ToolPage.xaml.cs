using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.CommonWpf;
using BelneVel.SafetyConfig.ViewModel;
using DragEventArgs = System.Windows.DragEventArgs;

namespace BelneVel.SafetyConfig.WorkVisualView
{
  /// <summary>
  /// the page is used to show safe tool 
  /// </summary>
  [ExcludeFromAutomaticTest]
  public partial class ToolPage : UserControl
  {

    /// <summary>
    /// initailize
    /// </summary>
    public ToolPage()
    {
      // Only loads the XAML; the page's content and behaviour come from its markup.
      InitializeComponent();
    }

  }
}
