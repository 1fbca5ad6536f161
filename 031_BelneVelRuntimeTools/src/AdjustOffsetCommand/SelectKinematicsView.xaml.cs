using BelneVel.Controls.DialogBase;

namespace BelneVel.RuntimeTools.AdjustOffsetCommand
{
    /// <summary>
    ///     Selects Kinematics of the catalogue whose offset can be changed
    /// </summary>
    public partial class SelectKinematicsView : DialogBase
    {
        /// <summary>
        /// Its data context is expected to be a SelectKinematicsViewModel.
        /// </summary>
        public SelectKinematicsView()
        {
            this.InitializeComponent();
        }
    }
}
