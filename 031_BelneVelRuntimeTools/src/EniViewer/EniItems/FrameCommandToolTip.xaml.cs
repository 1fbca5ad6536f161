/*
 * Code-behind for the tooltip shown over a frame command; it only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.RuntimeTools.EniViewer.EniItems
{
  /// <summary>
  /// Interaction logic for FrameCommandToolTip.xaml
  /// </summary>
  public partial class FrameCommandToolTip : UserControl
  {
    public FrameCommandToolTip()
    {
      InitializeComponent();
    }
  }
}
