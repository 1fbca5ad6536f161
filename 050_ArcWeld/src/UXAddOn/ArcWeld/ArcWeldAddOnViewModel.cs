/*
 * Licensed add-on view model that switches the arc welding feature on and off, stores that state
 * in the add-on's configuration section and reports changes in the console. The constructor
 * registers the licence feature the add-on needs. Enable changes made through IsEnabled pass
 * through a dependency check. When the application raises InitializedChanged, the add-on puts its
 * description text on the options backstage entry whose title matches its own.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using LanviTix.Utils.DependencyAwareAddOn;
using TelveVo.Create3D;
using TelveVo.UX.Ribbon;
using TelveVo.UX.Shared;
using TelveVo.Licensor;
using TelveVo.UX.Shared.Reflection;
using UXAddOn.ArcWeld.Properties;

namespace UXAddOn.ArcWeld
{
    [Export(typeof(IArcWeldAddOnSetting))]
    [Export(typeof(TelveVo.UX.Shared.IAddOnSetting))]
    [Export(typeof(IDependencyAwareAddOn))]
    [ExportMetadata("Order", 30)]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ExportMetadata("RequiredFeatures", LicenseFeatures.Features.None)]
    // ReSharper disable once InconsistentNaming
    public class ArcWeldAddOnViewModel : LicensedAddOnBase, IArcWeldAddOnSetting, IDependencyAwareAddOn
    {
        public const string AssemblyDescription = @"The LANDALIA.Sim ArcWelding Addon can be used for advanced offline programming of arcwelding applications.
Supports:
- 	ArcTechBasic V3.7 or higher";

        public const string AssemblyTitle = "LANDALIA.Sim ArcWelding AddOn";
        public const string RequestedFeatureName = "addon_landalia_arcweld_virtual";
        public const string RequestedFeatureVersion = "1.0";

        private readonly IApplicationSettingService _applicationSettingService;
        /// <summary>
        /// Set when the stored state reads as enabled, so that the next enable does not announce
        /// itself. EnableFunctionality clears it.
        /// </summary>
        private bool supressEnableMessageOnce;

        [ImportingConstructor]
        public ArcWeldAddOnViewModel(
            [Import] IApplication application,
            [Import] ILicensingService licensingService,
            [Import] ILicensor licensor,
            [Import] IApplicationSettingService settingService)
            : base(application, licensingService, licensor)
        {
            _applicationSettingService = settingService;
            // The description text is applied from this handler, once the application raises
            // InitializedChanged.
            _application.InitializedChanged += OnAppInitializedChanged;

            RequestedFeatures.Add(new ProductFeature(RequestedFeatureName, RequestedFeatureVersion));
        }

        public override bool IsEnabled
        {
            get => base.IsEnabled;
            set
            {
                // If the checker rejects the value, it is dropped silently and the property keeps
                // its previous state.
                var checker = new DependencyActivationChecker();
                if (checker.Check(this, value))
                    base.IsEnabled = value;
            }
        }

        public bool AddOnIsActive => IsEnabled;

        public string OptionPackageId => AssemblyTitle;

        protected override void DisableFunctionality()
        {
            var messageLog = IoC.Get<IConsoleViewModel>();
            messageLog.AppendMessage(Resources.AddOnDisabled);
        }

        protected override void EnableFunctionality()
        {
            // Skips the message once after a config read reported enabled, then resets the flag so
            // that later enables are logged.
            if (supressEnableMessageOnce)
            {
                supressEnableMessageOnce = false;
                return;
            }

            var messageLog = IoC.Get<IConsoleViewModel>();
            messageLog.AppendMessage(Resources.AddOnEnabled);
        }

        protected override bool ReadIsEnabledFromConfig()
        {
            var enabled = _applicationSettingService.GetSection<IArcWeldAddOnSection>().ArcWeldAddOnElement.IsEnabled;

            if (enabled)
                supressEnableMessageOnce = true;

            return enabled;
        }

        protected override void WriteIsEnabledToConfig(bool isEnabled)
        {
            var section = _applicationSettingService.GetSection<IArcWeldAddOnSection>();
            var element = section.ArcWeldAddOnElement;
            // Returns early when the stored value already matches, so RefreshSection runs only on
            // an actual change.
            if (element.IsEnabled == isEnabled)
                return;

            element.IsEnabled = isEnabled;
            _applicationSettingService.RefreshSection(section);
        }

        private void OnAppInitializedChanged(object sender, EventArgs e)
        {
            // get identifier for the add-on description
            var ribbonSetting = IoC.GetAll<ISettingViewModel>()
                .FirstOrDefault(x => x.Id == @"AddOn_Options_Backstage") as Conductor<object>.Collection.AllActive;

            // The first lookup yields null if the backstage setting is absent or is not an
            // AllActive conductor. The second yields null if no AddOnSetting carries this title.
            // In either case the null-conditionals skip the update.
            var targetSetting = ribbonSetting?.Items
                .FirstOrDefault(o => (o as AddOnSetting)?.Title == AssemblyTitle);
            
            // Sets the Description property by name to the localized add-on info text.
            targetSetting?.SetValue(nameof(AddOnSetting.Description), Resources.AddOnInfo);
        }
    }
}
