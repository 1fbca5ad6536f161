using System.Windows.Controls;

namespace BelneVel.PriviVik.Components.Kop
{
    /// <summary>
    ///     Control for displaying kop file meta information.
    /// </summary>
    public partial class KopInformationControl : UserControl
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="KopInformationControl"/> class.
        /// </summary>
        public KopInformationControl()
        {
            // Loads the XAML-declared text fields; the control has no code-behind logic of its own
            // and relies entirely on binding.
            InitializeComponent();
        }

        #endregion
    }
}
