using System.Windows.Controls;

namespace BelneVel.PriviVik.Components.Afc
{
    /// <summary>
    ///     Control to display afc info content
    /// </summary>
    public partial class AfcInformationControl : UserControl
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AfcInformationControl"/> class.
        /// </summary>
        public AfcInformationControl()
        {
            // Loads the XAML-declared layout; the control has no code-behind logic of its own.
            InitializeComponent();
        }

        #endregion
    }
}
