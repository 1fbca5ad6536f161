using System.Windows;
using System.Windows.Controls;

namespace BelneVel.RuntimeTools.EniViewer.EniItems
{
  /// <summary>
  /// Detail window of an input or output area: its process variables.
  /// </summary>
  public partial class SimpleInputOutputDetailWindow : Window
  {
    public SimpleInputOutputDetailWindow()
    {
      InitializeComponent();
    }
  }
}
