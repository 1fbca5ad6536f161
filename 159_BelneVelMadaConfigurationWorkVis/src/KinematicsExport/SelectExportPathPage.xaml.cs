using System.Windows.Controls;

namespace BelneVel.MadaConfiguration.WorkVisual.KinematicsExport
{
    /// <summary>
    /// A page of the kinematics export; its data context is the export's model.
    /// </summary>
    public partial class SelectExportPathPage : UserControl
    {
        public SelectExportPathPage()
        {
            InitializeComponent();
        }
    }
}
