/*
 * Code-behind that loads the kinematic machine view's XAML and attaches a handler to the selection
 * changes of its axes tab control.
 */
using BelneVel.Common.ViewModel;
using System.Windows.Controls;

namespace BelneVel.MadaConfig.View
{
    /// <summary>
    /// Interaktionslogik für KinematicMachineView.xaml
    /// </summary>
    public partial class KinematicMachineView : WPFViewBase
    {
        public KinematicMachineView()
        {
            this.InitializeComponent();

            // The handler is attached after InitializeComponent, because AxesTabControl only
            // exists once the XAML has been loaded.
            AxesTabControl.SelectionChanged += AxesTabControl_SelectionChanged;
        }

        private void AxesTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }
    }
}
