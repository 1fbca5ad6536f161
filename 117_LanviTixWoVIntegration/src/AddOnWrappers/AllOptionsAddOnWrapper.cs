using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Syritia.UIFramework;
using Caliburn.Micro;
using LanviTix.WoVIntegration.Configuration;
using BelneVel.DeploymentPackage.OptionPackage;
using TelveVo.Create3D;
using TelveVo.Licensor;
using TelveVo.UX.Shared;
using TelveVo.UX.Ribbon;
using Button = System.Windows.Controls.Button;

namespace LanviTix.WoVIntegration.AddOnWrappers
{
    /// <summary>
    /// Handles the state of this add-on and calls the functionality of this add-on.
    /// </summary>
    /// <seealso cref="Caliburn.Micro.ViewAware" />
    internal class AllOptionsAddOnWrapper : ViewAware, IAddOnSetting
    {
        /// <summary>
        /// Gets the configuration section.
        /// </summary>
        /// <value>
        /// The configuration section.
        /// </value>
        public IWorkVisualAddOnConfigurationSection ConfigurationSection { get; }

        /// <summary>
        /// Shared backstage collection that the setting entry is added to and removed from.
        /// </summary>
        private readonly IObservableCollection<object> modelItems;
        /// <summary>
        /// The enabled flag at startup; saving compares with the configuration instead.
        /// </summary>
        private readonly bool enabledStatusOnStartUp;
        private bool isEnabled = true;
        private AllOptionsAddOnView allOptionsView;
        private AddOnSetting addOnSetting;

        public AllOptionsAddOnWrapper(IObservableCollection<object> modelItems, IWorkVisualAddOnConfigurationSection configurationSection, bool enabledStatusOnStartUp)
        {
            this.modelItems = modelItems;
            this.enabledStatusOnStartUp = enabledStatusOnStartUp;
            ConfigurationSection = configurationSection;
            Items = new ObservableCollection<LandaliaOptionPackage>();
            // Takes the order of the last existing add-on setting so this entry sorts with it, or
            // 50 when there is none.
            Order = modelItems.LastOrDefault() is IAddOnSetting lastAddOnSetting ? lastAddOnSetting.Order : 50;
            IsEnabled = ConfigurationSection.Configuration.IsEnabled;
        }

        /// <summary>
        /// Saves the and apply the selected settings.
        /// </summary>
        public void SaveAndApplySetting()
        {
            // Compares with the last saved state held by the configuration.
            if (IsEnabled == ConfigurationSection.Configuration.IsEnabled)
            {
                return;
            }

            ConfigurationSection.Configuration.IsEnabled = IsEnabled;
            IoC.Get<IApplicationSettingService>().RefreshSection(ConfigurationSection);
        }

        /// <summary>
        /// Cancels the apply setting.
        /// </summary>
        public void CancelApplyingSetting()
        {
        }

        public void EnableAddOn() => IsEnabled = true;

        public void DisableAddOn() => IsEnabled = false;

        /// <summary>
        /// Gets a value indicating whether this instance is enabled. True, if this add-on should be active.
        /// </summary>
        public bool IsEnabled
        {
            get { return this.isEnabled; }
            set
            {
                if (this.isEnabled == value)
                {
                    return;
                }

                this.isEnabled = value;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(IsEnabled)));
            }
        }

        /// <summary>
        /// Order value of where the backstage view model should be shown
        /// </summary>
        public uint Order { get; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            // Reloads the robot option packages on every call, including after the management
            // dialog closes.
            Items.Clear();

            foreach (LandaliaOptionPackage optionPackage in OptionPackageAccess.Instance.GetOptionPackages(RepositoryLocation.Robot))
            {
                Items.Add(optionPackage);
            }
            
            // Registers the setting entry only once per instance. OpenManagementDialog removes
            // entries by title and clears the field, then calls this again.
            if (addOnSetting != null)
            {
                return;
            }

            addOnSetting = new AddOnSetting(this.GetType(),
                                        Properties.Resources.KopsDisplayName,
                                        Properties.Resources.KopsDescription,
                                        new ProductFeature[0],
                                        new ProductFeature[0],
                                        string.Empty);

            addOnSetting.Bind(this, Order);

            modelItems.Add(addOnSetting);

            // Only the first setting node is used: the new node is attached to that node's parent,
            // and the loop then breaks.
            foreach (var settingsNode in AddOnHelper.Self.AddOnSettingNodes)
            {
                var settingsNodeParent = (settingsNode as AddOnSettingNode)?.Parent;
                settingsNodeParent?.ChildCollection.Add(new AddOnSettingNode(addOnSetting));
                break;
            }
        }

        /// <summary>
        /// Open the KOPS extension manager dialog.
        /// </summary>
        public void OpenManagementDialog()
        {
            ISyritiaCommandManager syritiaCommandManager = Utils.GetAfService<ISyritiaCommandManager>();
            CommandInfo openExtensionManager = syritiaCommandManager?.GetCommandInfo("Options.OpenExtensionManager");
            openExtensionManager?.Execute(null, null);

            // Removes entries by their display title so Initialize can add a fresh entry. Any
            // other entry with the same title is removed too.
            List<AddOnSetting> settingViewModelsToDelete = modelItems.OfType<AddOnSetting>().Where(m => m.Title == Properties.Resources.KopsDisplayName).ToList();
            modelItems.RemoveRange(settingViewModelsToDelete);
            addOnSetting = null;

            Initialize();
        }

        /// <summary>
        /// Called when a view is attached.
        /// </summary>
        protected override void OnViewAttached(object view, object context)
        {
            // GetView must have run before the view attaches, otherwise allOptionsView is null.
            allOptionsView.DataContext = this;
            WireUpOkCancelMessages();
            base.OnViewAttached(view, context);
        }

        /// <summary>
        /// Wires up the Ok message.
        /// </summary>
        private void WireUpOkCancelMessages()
        {
            var optionsView = (IoC.GetAll<IBackstageViewModel>()
                .FirstOrDefault(bvm => bvm.Id == "OptionsBackstage") as IViewAware)
                ?.GetView() as OptionsView;

            if (optionsView == null)
            {
                return;
            }

            var okButton = LogicalTreeHelper.FindLogicalNode(optionsView, "ok") as Button;
            if (okButton == null)
            {
                return;
            }

            // A handler is added on every attach, so repeated attaches call SaveAndApplySetting
            // several times per click.
            okButton.Click += (sender, args) => this.SaveAndApplySetting();
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public override object GetView(object context = null)
        {
            return allOptionsView ?? (allOptionsView = new AllOptionsAddOnView());
        }

        public ObservableCollection<LandaliaOptionPackage> Items { get; }
    }
}
