/*
 * User control whose only code loads its XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace BelneVel.ProjectMerge.UI
{
    /// <summary>
    /// Interaktionslogik für SelectMergeProjects.xaml
    /// </summary>
    public partial class SelectMergeProjects : UserControl
    {
        public SelectMergeProjects()
        {
            InitializeComponent();
        }
    }
}
