/*
 * Code-behind that loads the kinematic joint view's XAML and re-declares DataContext as a plain
 * pass-through to the base property.
 */
using System.Windows;
using BelneVel.Common.ViewModel;

namespace BelneVel.MadaConfig.View
{
    /// <summary>
    /// Interaktionslogik für KinematicJointView.xaml
    /// </summary>
    public partial class KinematicJointView: WPFViewBase
    {
        public KinematicJointView()
        {
            InitializeComponent();
        }

        // ReSharper disable once InconsistentNaming
        public new object DataContext
        {
            get { return base.DataContext; }
            set { base.DataContext = value; }
        }
    }
}
