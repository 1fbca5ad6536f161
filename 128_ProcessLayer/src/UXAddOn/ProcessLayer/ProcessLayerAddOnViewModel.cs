/*
 * Shared MEF export that acts as both the process-layer add-on setting and a dependency-aware
 * add-on, with no license features required. Its enabled flag is stored in
 * IProcessLayerAddOnSection through IApplicationSettingService. DependencyActivationChecker gates
 * each change. Enable and disable changes post info messages to IMessageService, except for the
 * first enable after config was read as enabled. When the application's initialized state changes,
 * it fills in this add-on's Backstage description.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using LanviTix.Utils.DependencyAwareAddOn;
using TelveVo.Create3D;
using TelveVo.Licensor;
using TelveVo.UX.Ribbon;
using TelveVo.UX.Shared;
using TelveVo.UX.Shared.Reflection;

namespace UXAddOn.ProcessLayer
{
    [Export(typeof(IAddOnSetting))]
    [ExportMetadata("Order", 30)]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ExportMetadata("RequiredFeatures", default(LicenseFeatures.Features))]

    [Export(typeof(IDependencyAwareAddOn))]
    public class ProcessLayerAddOnViewModel : LicenseFreeAddOnBase, IProcessLayerAddOnSetting, IDependencyAwareAddOn
    {
        public const string AssemblyDescription = "The LANDALIA.Sim ProcessLayer AddOn provides base functionality for advanced offline programming of process applications (e.g. ArcWelding).";
        public const string AssemblyTitle = "LANDALIA.Sim ProcessLayer AddOn";

        public const string RequestedFeatureName = "addon_landalia_ProcessLayer_virtual";
        public const string RequestedFeatureVersion = "1.0";

        protected IApplication _application;
        private readonly IApplicationSettingService _applicationSettingService;
        /// <summary>
        /// Set when config reads as enabled. The next EnableFunctionality call clears it and skips
        /// its message, whenever that call comes.
        /// </summary>
        private bool supressEnableMessageOnce = false;

        [ImportingConstructor]
        public ProcessLayerAddOnViewModel(
            [Import] IApplication application, [Import] ILicensingService licensingService, [Import] ILicensor licensor,
            [Import] IApplicationSettingService settingService)
        {
            _applicationSettingService = settingService;
            _application = application;

            // The handler runs on every raise of InitializedChanged, in either direction.
            _application.InitializedChanged += OnAppInitializedChanged;
        }

        /// <summary>
        /// Reading this may trigger the first config load and its notifications.
        /// </summary>
        public bool AddOnIsActive => IsEnabled;
        public string OptionPackageId { get; } = AssemblyTitle;

        public override bool IsEnabled
        {
            get { return base.IsEnabled; }
            set
            {
                // If the checker refuses, the base setter is skipped, so nothing is written, no
                // hook runs and no notification is raised.
                var checker = new DependencyActivationChecker();
                if (checker.Check(this, value))
                    base.IsEnabled = value;
            }
        }

        protected override void DisableFunctionality()
        {
            IoC.Get<IMessageService>().AppendMessage(Properties.Resources.AddOnDisabled, MessageLevel.Info);
        }

        protected override void EnableFunctionality()
        {
            if (supressEnableMessageOnce)
            {
                supressEnableMessageOnce = false;
                return;
            }
            IoC.Get<IMessageService>().AppendMessage(Properties.Resources.AddOnEnabled, MessageLevel.Info);
        }

        protected override bool ReadIsEnabledFromConfig()
        {
            // A true value here arms the one-time suppression of the enable message.
            var isEnabled = _applicationSettingService.GetSection<IProcessLayerAddOnSection>().ProcessLayerAddOnElement.IsEnabled;
            if (isEnabled)
                supressEnableMessageOnce = true;
            return isEnabled;
        }

        protected override void WriteIsEnabledToConfig(bool isEnabled)
        {
            var section = _applicationSettingService.GetSection<IProcessLayerAddOnSection>();
            var element = section.ProcessLayerAddOnElement;
            // Writes and refreshes only when the stored value differs. For example, a first set of
            // true while config already holds true writes nothing, yet the base class still calls
            // EnableFunctionality.
            if (element.IsEnabled != isEnabled)
            {
                element.IsEnabled = isEnabled;
                _applicationSettingService.RefreshSection(section);
            }
        }

        #region App Stuff

        /// <summary>
        /// Looks for the Backstage options view model with Id "AddOn_Options_Backstage", then for
        /// the AddOnSetting item whose Title matches AssemblyTitle. If either is missing, it
        /// returns without doing anything.
        /// </summary>
        private void OnAppInitializedChanged(object sender, EventArgs e)
        {
            // Show addon info etc in Backstage menu.
            var optionsViewModel = IoC.GetAll<ISettingViewModel>().FirstOrDefault(x => x.Id == "AddOn_Options_Backstage") as Conductor<Object>.Collection.AllActive;
            if (optionsViewModel == null)
                return;
            var addonSetting = optionsViewModel.Items.FirstOrDefault(o => (o as AddOnSetting)?.Title == AssemblyTitle);
            if (addonSetting == null)
                return;
            // The property is named by a string, so renaming Description would only surface at
            // runtime.
            ReflectionHelper.SetValue(addonSetting, "Description", Properties.Resources.AddOnInfo);
        }

        #endregion
    }
}
