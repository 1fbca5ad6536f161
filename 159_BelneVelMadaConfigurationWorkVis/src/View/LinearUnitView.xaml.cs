/*
 * User control whose handlers mark an element for access-right and parameter-validation handling
 * whenever its data context changes, and turn on the animations of klTop and klFront once the
 * control is loaded.
 */
namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    using System.Windows;
    using System.Windows.Controls;

    using Atoms.KinematicMachine;
    using ViewModel;

    /// <summary>
    /// Interaction logic for LinearUnitView.xaml
    /// </summary>
    public partial class LinearUnitView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LinearUnitView" /> class.
        /// </summary>
        public LinearUnitView()
            : base()
        {
            InitializeComponent();
        }

        private void OnSoftBoundDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            AccessRights.Rights.SetIsAccessRightControl((DependencyObject)sender, true);
            AccessRights.ParameterValidation.SetIsEnabled((DependencyObject)sender, true);
        }

        private void OnUserControlLoaded(object sender, RoutedEventArgs e)
        {
            // Animations are switched on only at load, once the control is in the tree.
            klTop.AnimationsEnabled = true;
            klFront.AnimationsEnabled = true;
        }
    }
}
