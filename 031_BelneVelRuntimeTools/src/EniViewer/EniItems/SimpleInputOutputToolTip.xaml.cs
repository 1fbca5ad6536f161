using System.Windows;
using System.Windows.Controls;

namespace BelneVel.RuntimeTools.EniViewer.EniItems
{
  /// <summary>
  /// Tooltip of an input or output area: its process variables.
  /// </summary>
  public partial class SimpleInputOutputToolTip : UserControl
  {
    public SimpleInputOutputToolTip()
    {
      InitializeComponent();
    }
  }
}
