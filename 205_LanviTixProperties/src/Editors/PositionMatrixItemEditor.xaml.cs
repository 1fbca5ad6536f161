/*
 * Edits a position matrix. It exposes the manipulation view model and the translation/rotation
 * service of the selected PositionMatrixValue as read-only dependency properties that the XAML can
 * bind to, and it lets three radio buttons choose the coordinate system. Load must run before
 * Close: Load stores both objects, subscribes to the service's PropertyChanged and sets the three
 * flags, and Close unsubscribes from that same service instance and clears the references. A click
 * only writes the service's CoordinateSystem. The flags are recomputed when the service reports a
 * "CoordinateSystem" change, so they follow the service's value rather than the click.
 */
using System.ComponentModel;
using System.Windows;
using Caliburn.Micro;
using TelveVo.Create3D;

namespace LanviTix.Properties.Editors
{
	/// <summary>
	/// Interaction logic for PositionMatrixItemEditor.xaml
	/// </summary>
	public partial class PositionMatrixItemEditor : IPropertyItemEditor
	{
		#region Properties
		/// <summary>
		/// Each property uses a private key with a public read-only handle, so bindings can read
		/// the value while only this class's private setters can change it.
		/// </summary>
		private static readonly DependencyPropertyKey ManipulateViewModelPropertyKey = DependencyProperty.RegisterReadOnly("ManipulateViewModel", typeof(IManipulateViewModel), typeof(PositionMatrixItemEditor), new PropertyMetadata(null));
        public static DependencyProperty ManipulateViewModelProperty = ManipulateViewModelPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey TranslationRotationServicePropertyKey = DependencyProperty.RegisterReadOnly("TranslationRotationService", typeof(ITranslationRotationService), typeof(PositionMatrixItemEditor), new PropertyMetadata(null));
        public static DependencyProperty TranslationRotationServiceProperty = TranslationRotationServicePropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey IsWorldCoordinateSystemPropertyKey = DependencyProperty.RegisterReadOnly("IsWorldCoordinateSystem", typeof(bool), typeof(PositionMatrixItemEditor), new PropertyMetadata(false));
        public static DependencyProperty IsWorldCoordinateSystemProperty = IsWorldCoordinateSystemPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey IsParentCoordinateSystemPropertyKey = DependencyProperty.RegisterReadOnly("IsParentCoordinateSystem", typeof(bool), typeof(PositionMatrixItemEditor), new PropertyMetadata(false));
        public static DependencyProperty IsParentCoordinateSystemProperty = IsParentCoordinateSystemPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey IsObjectCoordinateSystemPropertyKey = DependencyProperty.RegisterReadOnly("IsObjectCoordinateSystem", typeof(bool), typeof(PositionMatrixItemEditor), new PropertyMetadata(false));
        public static DependencyProperty IsObjectCoordinateSystemProperty = IsObjectCoordinateSystemPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ApplicationPropertyKey = DependencyProperty.RegisterReadOnly("Application", typeof(IApplication), typeof(PositionMatrixItemEditor), new PropertyMetadata(null));
        public static DependencyProperty ApplicationProperty = ApplicationPropertyKey.DependencyProperty;
		#endregion

		#region Constructor
		public PositionMatrixItemEditor()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Reports multi-selection support, but Load reads only the first selected object's value.
        /// </summary>
        public bool MultiSelectionSupport => true;

		public void Load(IPropertyItem propertyItem)
		{
			// A direct cast: the first selected value must be a PositionMatrixValue, otherwise
			// Load throws before anything is stored or subscribed.
			var propertyValue = (PositionMatrixValue)propertyItem.SelectedObjects[0].Value;

			ManipulateViewModel = propertyValue.ManipulateViewModel;
            TranslationRotationService = propertyValue.TranslationRotationService;

			// Enable notification
            TranslationRotationService.PropertyChanged += OnTranslationRotationServicePropertyChanged;

            // Application is null when the item has no Environment.
            Application = propertyItem.Environment?.Application;

			// Sets the initial flags, because the change handler only fires on later changes.
			UpdateCoordinateSystem();
		}

		/// <summary>
		/// Unsubscribes before clearing the service reference; the reverse order would dereference
		/// null. This also needs a prior successful Load.
		/// </summary>
		public void Close()
		{
			// Disable notification
            TranslationRotationService.PropertyChanged -= OnTranslationRotationServicePropertyChanged;

            ManipulateViewModel = null;
            TranslationRotationService = null;
			Application = null;
		}
		#endregion

		#region General

		public IApplication Application
        {
            get => (IApplication)GetValue(ApplicationProperty);
            private set => SetValue(ApplicationPropertyKey, value);
        }

        public bool IsWorldCoordinateSystem
        {
            get => (bool)GetValue(IsWorldCoordinateSystemProperty);
            private set => SetValue(IsWorldCoordinateSystemPropertyKey, value);
        }

        public bool IsParentCoordinateSystem
        {
            get => (bool)GetValue(IsParentCoordinateSystemProperty);
            private set => SetValue(IsParentCoordinateSystemPropertyKey, value);
        }

        public bool IsObjectCoordinateSystem
        {
            get => (bool)GetValue(IsObjectCoordinateSystemProperty);
            private set => SetValue(IsObjectCoordinateSystemPropertyKey, value);
        }

		public IManipulateViewModel ManipulateViewModel
        {
            get => (IManipulateViewModel)GetValue(ManipulateViewModelProperty);
            private set => SetValue(ManipulateViewModelPropertyKey, value);
        }

        public ITranslationRotationService TranslationRotationService
        {
            get => (ITranslationRotationService)GetValue(TranslationRotationServiceProperty);
            private set => SetValue(TranslationRotationServicePropertyKey, value);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Other property changes on the service are ignored; only the coordinate system drives the
        /// flags.
        /// </summary>
        private void OnTranslationRotationServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        	if(e.PropertyName.Equals("CoordinateSystem"))
			{
				UpdateCoordinateSystem();
			}
        }

		/// <summary>
		/// Each flag compares against one enum member, so at most one is true. All three are false
		/// if the service holds any other value.
		/// </summary>
		private void UpdateCoordinateSystem()
        {
			IsWorldCoordinateSystem = TranslationRotationService.CoordinateSystem == CoordinateSystem.World;
			IsParentCoordinateSystem = TranslationRotationService.CoordinateSystem == CoordinateSystem.Parent;
			IsObjectCoordinateSystem = TranslationRotationService.CoordinateSystem == CoordinateSystem.Object;
		}

        /// <summary>
        /// Writes only on an actual change, so clicking the already active option causes no service
        /// update or notification.
        /// </summary>
        private void OnWorldCoordinatesRadionButtonClick(object sender, RoutedEventArgs e)
        {
            if (TranslationRotationService.CoordinateSystem != CoordinateSystem.World)
            {
                TranslationRotationService.CoordinateSystem = CoordinateSystem.World;
            }
        }

        private void OnParentCoordinatesRadionButtonClick(object sender, RoutedEventArgs e)
        {
        	if (TranslationRotationService.CoordinateSystem != CoordinateSystem.Parent)
			{
				TranslationRotationService.CoordinateSystem = CoordinateSystem.Parent;
			}
        }

        private void OnObjectCoordinatesRadionButtonClick(object sender, RoutedEventArgs e)
        {
        	if (TranslationRotationService.CoordinateSystem != CoordinateSystem.Object)
			{
				TranslationRotationService.CoordinateSystem = CoordinateSystem.Object;
			}
        }

        #endregion
    }
}
