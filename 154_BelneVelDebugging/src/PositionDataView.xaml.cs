using System.Windows.Controls;

namespace BelneVel.Debugging
{
    public partial class PositionDataView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PositionDataView"/> class.
        /// </summary>
        public PositionDataView()
        {
            // Loads the XAML layout of the position panel.
            InitializeComponent();
        }
    }
}
