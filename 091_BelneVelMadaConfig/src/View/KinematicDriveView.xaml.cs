/*
 * Code-behind that only loads the kinematic drive view's XAML layout.
 */
using System.Windows;
using BelneVel.Common.ViewModel;

namespace BelneVel.MadaConfig.View
{
    /// <summary>
    /// Interaktionslogik für KinematicDriveView.xaml
    /// </summary>
    public partial class KinematicDriveView: WPFViewBase
    {
        public KinematicDriveView()
        {
            InitializeComponent();
        }
    }
}
