using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using Caliburn.Micro;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.kLibModules.SettingsUi
{
    /// <summary>
    /// Action item for the kLibrary settings in the VC GUI.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IActionItem))]
    [Export(typeof(IKLibSettingsActionItem))]
    class KLibSettingsActionItem : ActionItem, IKLibSettingsActionItem
    {

        #region fields
        /// <summary>
        /// Holds a single KLibSettingsViewModel, created once in the constructor.
        /// </summary>
        private readonly ObservableCollection<KLibSettingsViewModel> _customContentMenuItems;

        private bool _isChecked;
        private bool _isOpen;
        #endregion

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        [ImportingConstructor]
        public KLibSettingsActionItem()
            : base(ActionId, "kLibrary settings",
                two32PixelImageFilename: null,
                execute: null,
                toolTip: "CustomContentMenuTool",
                executesOnModelChange: true,
                executesOnPropertyChange: true)
        {

            _customContentMenuItems = new ObservableCollection<KLibSettingsViewModel>();
            //Creates a new KLibSettingsViewModel to use it in the context menus
            var boundingSphereViewModel = new KLibSettingsViewModel(this);
            // A constructor never returns null, so this check always passes.
            if (boundingSphereViewModel != null)
            {
                _customContentMenuItems.Add(boundingSphereViewModel);
            }
        }
        #endregion

        #region properties
        public bool IsOpen
        {
            get => _isOpen;
            set
            {
                // The refresh message is published only on a real change, so repeated sets with
                // the same value do not trigger a refresh.
                if (_isOpen != value)
                {
                    _isOpen = value;
                    IoC.Get<IEventAggregator>().Publish(new KLibSettingsRefreshMessage());
                }
            }


        }

        /// <summary>
        /// Returns the custom Contextmenu Items
        /// </summary>
        public ObservableCollection<KLibSettingsViewModel> CustomContentMenuItems => _customContentMenuItems;


        /// <summary>
        /// Enables/disables the access to the setting
        /// </summary>
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // Executing and executed messages bracket the change so listeners see it as one
                // action, and they are published on every set, even when the value is unchanged.
                EventMng.Publish(new ActionItemExecutingMessage(this));
                _isChecked = value;
                NotifyOfPropertyChange(() => IsChecked);
                EventMng.Publish(new ActionItemExecutedMessage(this));
            }
        }

        /// <summary>
        /// Returns a new, empty collection of menu items
        /// </summary>
        public ObservableCollection<MenuItemBase> MenuItems => new ObservableCollection<MenuItemBase>();

        /// <summary>
        /// Returns the button type of the Ribbon Button.
        /// </summary>
        public ButtonType MenuToolButtonType => ButtonType.Button;

        /// <summary>
        /// Returns or sets the Property for the Selected CommandItem of the MetuItemBase-Type.
        /// </summary>
        public MenuItemBase SelectedMenuItem { get; set; }
        /// <summary>
        /// Handles ActionItemExecutedMessage messages by re-evaluating whether the action can execute
        /// </summary>
        /// <param name="message"></param>
        public void Handle(ActionItemExecutedMessage message) => EvaluateCanExecute();
        /// <summary>ID for action item</summary>
        public static readonly string ActionId = "KLibrarySettings";

        #endregion

    }

}
