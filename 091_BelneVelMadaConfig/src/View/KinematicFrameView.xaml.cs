/*
 * Code-behind that loads the kinematic frame view's XAML and re-declares DataContext as a plain
 * pass-through to the base property.
 */
using System.Windows;
using BelneVel.Common.ViewModel;

namespace BelneVel.MadaConfig.View
{
    /// <summary>
    /// Interaktionslogik für KinematicFrameView.xaml
    /// </summary>
    public partial class KinematicFrameView: WPFViewBase
    {
        public KinematicFrameView()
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
