/*
 * Code-behind for a master-slave transformation control. It raises Accepted when its button is
 * clicked and passes the checked coordinate axis to the MasterSlaveTransformationModel in its
 * DataContext.
 */
using System.Windows;
using System.Windows.Input;

using BelneVel.RoboTeam.Model.RoboTeamEntities;

namespace BelneVel.RoboTeam.Editor.Entities.RoboTeam
{
    public partial class MasterSlaveTransformationControl
    {
        public MasterSlaveTransformationControl()
        {
            InitializeComponent();
        }

        public event System.EventHandler Accepted;

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The event arguments are passed as null, so handlers must not read them.
            Accepted?.Invoke(this, null);
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking mouse down and up as handled stops these routed events from bubbling to
            // parent elements, so clicks inside the control do not reach its host.
            e.Handled = true;
        }

        private void UserControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void xButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null)
            {
                // A missing DataContext, or one of another type, leaves the checked axis
                // unapplied; the y and z handlers follow the same rule.
                if (this.DataContext is MasterSlaveTransformationModel ctx)
                {
                    ctx.SetActualCoord(CoordsEnum.X);
                }
            }
        }

        private void yButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null)
            {
                if (this.DataContext is MasterSlaveTransformationModel ctx)
                {
                    ctx.SetActualCoord(CoordsEnum.Y);
                }
            }
        }

        private void zButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null)
            {
                if (this.DataContext is MasterSlaveTransformationModel ctx)
                {
                    ctx.SetActualCoord(CoordsEnum.Z);
                }
            }
        }
    }
}
