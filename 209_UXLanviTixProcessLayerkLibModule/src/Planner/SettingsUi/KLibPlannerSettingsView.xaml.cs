/*
 * Code-behind that only loads the XAML layout for the planner settings panel.
 */
namespace UX.LanviTix.ProcessLayer.kLibModules.Planner.SettingsUi
{
  using System.Windows.Controls;

  /// <summary>
  ///   Interaction logic for KLibPlannerSettingsView.xaml
  /// </summary>
  public partial class KLibPlannerSettingsView : UserControl
  {
    public KLibPlannerSettingsView()
    {
      this.InitializeComponent();
    }
  }
}
