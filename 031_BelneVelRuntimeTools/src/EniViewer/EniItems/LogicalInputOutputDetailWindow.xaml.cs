using System.Windows;
using System.Windows.Controls;

namespace BelneVel.RuntimeTools.EniViewer.EniItems
{
  /// <summary>
  /// Detail window of a logical input or output area: addresses, sync managers, FMMU, variables and the ENI XML.
  /// </summary>
  public partial class LogicalInputOutputDetailWindow : Window
  {
    public LogicalInputOutputDetailWindow()
    {
      InitializeComponent();
    }
  }
}
