/*
 * Code-behind whose constructor only builds the control's XAML-defined element tree;
 * WorkVisualDiagram positions it once it has loaded.
 */
using System.Windows;
using System.Windows.Controls;

using BelneVel.Controls;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.View
{
  /// <summary>
  /// Interaction logic for ContextControl.xaml
  /// </summary>
  public partial class ContextControl
  {
    public ContextControl()
    {
      InitializeComponent();
    }
  }
}
