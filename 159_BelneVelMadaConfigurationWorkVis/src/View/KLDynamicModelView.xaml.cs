namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    using System.Windows;
    using System.Windows.Controls;

    using Atoms.KinematicMachine;
    using ViewModel;

    /// <summary>
    /// Interaction logic for KLDynamicModelView.xaml
    /// </summary>
    public partial class KLDynamicModelView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KLDynamicModelView" /> class.
        /// </summary>
        public KLDynamicModelView()
            : base()
        {
            // The view has no code-behind logic beyond loading its XAML.
            InitializeComponent();
        }
    }
}
