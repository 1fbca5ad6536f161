/*
 * Code-behind for the ProConOS editor's WPF view; the constructor only loads the XAML content.
 */
using System.Windows.Controls;
using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor
{
  [ExcludeFromAutomaticTest]
  public partial class ProConOsEditorView : WPFViewBase
  {
    public ProConOsEditorView() => this.InitializeComponent();
  }
}
