using System.Windows;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.CatalogServices;
using BelneVel.ImportExportWizard.RoboTeamWizard.Model;
using Visibility = System.Windows.Visibility;

namespace BelneVel.ImportExportWizard.RoboTeamWizard
{
    /// <summary>
    /// Interaction logic for RobotSelectionControl.xaml.
    /// </summary>
    public partial class RobotSelectionControl
    {
        #region Constructors

        public RobotSelectionControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns true if these should be shown.
        /// </summary>
        private bool EnableExtKinematics
        {
            // True when external kinematics already exist or the add button is visible.
            // AddButtonVisible holds the Visibility name as text, so it is compared with
            // "Visible".
            get
            {
                var dataContext = DataContext as RobotSelectionPageModel;
                if (dataContext == null)
                {
                    return false;
                }
                
                if (dataContext.ExternalKinematics != null &&
                    dataContext.ExternalKinematics.Count > 0)
                {
                    return true;
                }
                if (dataContext.AddButtonVisible.Equals(Visibility.Visible.ToString()))
                {
                    return true;
                }
                return false;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the Add Click event of the add external kinematics button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void AddExtKinButton_OnClick(object sender, RoutedEventArgs e)
        {
            var dataContext = DataContext as RobotSelectionPageModel;
            if (dataContext != null)
            {
                // Adds an entry from the container holding all external kinematics. It then
                // expands the section so the new entry is visible.
                dataContext.AddExtKin(KinematicCatalogs.AllExternalKinematicsContainerName);
                extKinSelectionExpander.IsExpanded = true;
            }
        }

        /// <summary>
        /// Handles the Loaded event of the Border.
        /// Stretches the ContentPresenter of the KinematicNameBox so the whole bottom line can be used.
        /// This is an ugly workaround, but no better way for this was found.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void Border_Loaded(object sender, RoutedEventArgs e)
        {
            var border = sender as System.Windows.Controls.Border;
            if (border != null)
            {
                // TemplatedParent is the ContentPresenter that applied StretchedHeaderTemplate.
                var presenter = border.TemplatedParent as System.Windows.Controls.ContentPresenter;
                presenter.HorizontalAlignment = HorizontalAlignment.Stretch;
            }
        }

        private void DeleteButton_OnClick(object sender, RoutedEventArgs e)
        {
            var dataContext = DataContext as RobotSelectionPageModel;
            if (dataContext != null)
            {
                dataContext.Delete();
            }
        }

        private void ExtKinSelectionExpander_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Evaluated only when the expander loads. Later changes to the model do not change
            // this visibility.
            extKinSelectionExpander.Visibility = EnableExtKinematics ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion
    }
}
