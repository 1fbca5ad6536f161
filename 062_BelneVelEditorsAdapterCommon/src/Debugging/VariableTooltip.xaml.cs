namespace BelneVel.EditorsAdapter.Common.Debugging
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for VariableTooltip.xaml
    /// </summary>
    public partial class VariableTooltip
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableTooltip"/> class.
        /// </summary>
        public VariableTooltip()
        {
            // Loads the name and value text blocks declared in the XAML.
            this.InitializeComponent();
        }
    }
}
