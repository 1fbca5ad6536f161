using System.Windows;
using System.Windows.Input;
using Syritia.ObjectStore;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    using Syritia.ObjectStore.DomainObjects;

    /// <summary>
    /// Control for defining access rights
    /// </summary>
    public partial class AccessRightsControl
    {
        /// <summary>
        /// Creates the control for the given <see cref="IDomainObject"/>.
        /// </summary>
        /// <param name="theObject">Object for setting the access rights</param>
        public AccessRightsControl(IDomainObject theObject)
        {
            // Set before InitializeComponent so handlers raised during XAML loading can already
            // read it.
            TheObject = theObject;
            this.InitializeComponent();
            DataContext = new MadaConfiguration.WorkVisual.View.AccessRights.AccessRightsViewModel(theObject);
            // Closes the popup as soon as keyboard focus leaves the chooser, such as on a click
            // elsewhere.
            this.accessRightsChooser.IsKeyboardFocusWithinChanged += this.AccessRightsChooserIsKeyboardFocusWithinChanged;
        }

        /// <summary>
        /// The object that allows to define the access rights
        /// </summary>
        public IDomainObject TheObject { get; set; }

        /// <summary>
        /// Opens or closes the pop up
        /// </summary>
        private void ImageMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Each click on the image toggles the popup.
            this.popUp.IsOpen = !this.popUp.IsOpen;

            if (this.popUp.IsOpen)
            {
                // Focus is moved into the chooser so the focus-lost handler and the Escape key
                // work from the start.
                this.accessRightsChooser.Focus();
            }
        }

        private void AccessRightsChooserPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && this.popUp.IsOpen)
            {
                this.popUp.IsOpen = false;
            }
        }

        private void AccessRightsChooserIsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue false means focus has left the chooser and everything inside it.
            if (!(bool)e.NewValue)
            {
                this.popUp.IsOpen = false;
            }
        }

        private void CloseButtonClick(object sender, RoutedEventArgs e)
        {
            this.popUp.IsOpen = false;
        }
    }
}
