using System.Windows.Controls;

namespace BelneVel.FieldbusMerge.View
{
    /// <summary>
    /// Interaction logic for FieldbusMergeView.xaml
    /// </summary>
    public partial class FieldbusMergeView : UserControl
    {
        /// <summary>
        /// InitializeComponent builds both tree views, including the one inside the expander,
        /// before the control is used.
        /// </summary>
        public FieldbusMergeView()
        {
            InitializeComponent();
        }
    }
}
