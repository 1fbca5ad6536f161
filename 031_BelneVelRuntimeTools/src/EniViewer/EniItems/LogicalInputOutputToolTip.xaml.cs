/*
 * Code-behind for the tooltip shown over a logical input/output box; it only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.RuntimeTools.EniViewer.EniItems
{
  /// <summary>
  /// Interaction logic for LogicalInputOutputToolTip.xaml
  /// </summary>
  public partial class LogicalInputOutputToolTip : UserControl
  {
    public LogicalInputOutputToolTip()
    {
      InitializeComponent();
    }
  }
}
