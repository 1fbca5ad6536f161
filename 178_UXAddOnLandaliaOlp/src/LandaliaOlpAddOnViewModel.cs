/*
 * Lets the user switch the Landalia OLP add-on on or off from a settings page, keeps that choice
 * in a configuration section and ties it to licensing. The constructor reads the stored enabled
 * state. Each change of IsEnabled updates the title, drops and re-acquires the add-on license and
 * reports the active status to the licensing service. SaveAndApplySetting writes the state back
 * only when it differs, and CancelApplyingSetting reloads it. Once the application reports
 * initialization, a disabled add-on has a fixed catalogue collection and source removed from the
 * data context.
 */
namespace UXAddOn.Landalia.Olp
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Data.Entity;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Caliburn.Micro;
    using global::LanviTix.ApplicationCore;
    using TelveVo.Create3D;
    using TelveVo.eCatalogue.DataModel.Data;
    using TelveVo.Licensor;
    using TelveVo.UX;
    using TelveVo.UX.Shared;

    /// <summary>
    /// Shared part exported under both interfaces, so the settings page and callers of
    /// ILandaliaOlpAddOn use one instance and one enabled state.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IAddOnSetting))]
    [Export(typeof(ILandaliaOlpAddOn))]
    public class LandaliaOlpAddOnViewModel : ViewAware, IAddOnSetting, ILandaliaOlpAddOn
    {
        #region Fields

        private readonly IApplication application;
        private readonly IECatDataContext eCatDataContext;
        private readonly ILicensingService licensingService;
        private readonly IApplicationSettingService settingService;
        /// <summary>
        /// State after the constructor's license check; later states are compared with it to decide
        /// whether the title shows the restart notice.
        /// </summary>
        private readonly bool wasEnabledOnStart;
        /// <summary>
        /// Set only while enabled and licensed; disposed and cleared on every IsEnabled change, so
        /// CanBeUsed is false until EnsureLicense gets a new handle.
        /// </summary>
        private ILicenseHandle addOnLicense;
        private bool isEnabled;
        /// <summary>
        /// Found in OnViewLoaded; until then it is null and SetTitle does nothing.
        /// </summary>
        private TextBlock titleTextBlock;

        #endregion

        #region Constructor

        [ImportingConstructor]
        public LandaliaOlpAddOnViewModel(IApplication application,
            IApplicationSettingService settingService,
            ILicensingService licensingService,
            IECatDataContext eCatDataContext)
        {
            this.application = application;
            this.settingService = settingService;
            this.licensingService = licensingService;
            this.eCatDataContext = eCatDataContext;

            // The handler removes itself, so the catalogue cleanup runs at most once per instance.
            this.application.InitializedChanged += this.OnApplicationInitializedChanged;
            Settings.ILandaliaOlpAddOnSection configSection = GetConfigurationSection(this.settingService);
            // Goes through the IsEnabled setter, so a stored true is checked against the license
            // right away; the title is untouched because no view is loaded yet.
            this.IsEnabled = configSection.LandaliaOlpAddOnElement.IsEnabled;
            // Read after the setter, so if the license check turned the add-on off, the start
            // state is recorded as false.
            this.wasEnabledOnStart = this.IsEnabled;
        }
        #endregion

        #region Properties, Indexers

        public bool CanBeUsed => this.IsEnabled && this.addOnLicense != null;

        public uint Order { get; } = 300;

        public bool IsEnabled
        {
            get => this.isEnabled;
            set
            {
                // Returning early keeps repeated assignments from re-running the license request
                // and status update.
                if (this.isEnabled == value)
                {
                    return;
                }

                this.isEnabled = value;
                this.SetTitle(this.isEnabled != this.wasEnabledOnStart);

                this.NotifyOfPropertyChange(nameof(this.IsEnabled));
                this.NotifyOfPropertyChange(nameof(this.CanBeUsed));
                // The old handle is released first; EnsureLicense only requests a new one when
                // enabled.
                this.addOnLicense?.Dispose();
                this.addOnLicense = null;
                // If the check fails, EnsureLicense sets IsEnabled to false and re-enters this
                // setter, so the inner call reports false and the outer call then reads the
                // updated field and reports false as well.
                this.EnsureLicense();
                var features = new List<ProductFeature> { new ProductFeature("landalia_olp_virtual", "4.10") };
                this.licensingService.UpdateAddonActiveStatus(features, this.isEnabled);
            }
        }
        #endregion

        #region Implements interface: IAddOnSetting

        public void SaveAndApplySetting()
        {
            Settings.ILandaliaOlpAddOnSection configSection = GetConfigurationSection(this.settingService);

            // Skips the write and refresh when the stored and current states already match.
            if (configSection.LandaliaOlpAddOnElement.IsEnabled == this.IsEnabled)
            {
                return;
            }

            configSection.LandaliaOlpAddOnElement.IsEnabled = this.IsEnabled;
            this.settingService.RefreshSection(configSection);
        }

        public void CancelApplyingSetting()
        {
            Settings.ILandaliaOlpAddOnSection configSection = GetConfigurationSection(this.settingService);
            // Reverting through the setter re-runs the title, license and status handling for the
            // stored value.
            this.IsEnabled = configSection.LandaliaOlpAddOnElement.IsEnabled;
        }

        public void EnableAddOn() => this.IsEnabled = true;

        public void DisableAddOn() => this.IsEnabled = false;
        #endregion

        #region Override of ViewAware
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // The lookup runs once; later loads of the view keep the TextBlock found first.
            if (this.titleTextBlock != null)
            {
                return;
            }
            // The first TextBlock under the enclosing Grid becomes the title and the last one gets
            // the description text.
            List<TextBlock> textBlocks = (view as FrameworkElement)
                .FindVisualParent<Grid>()
                .FindChildrenFast<TextBlock>(t => t != null)
                .ToList();
            this.titleTextBlock = textBlocks[0];
            this.titleTextBlock.Text = Properties.Resources.Title;
            textBlocks.Last().Text = $"{Properties.Resources.Description} {Properties.Resources.RestartNote}{Environment.NewLine}{Properties.Resources.Title} , Copyright LANDALIA";
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Removes one collection and one source, each found by a fixed ID, and saves only when at
        /// least one was present, so calls with nothing left cause no save.
        /// </summary>
        private static void EnsureOptionsSourceIsNotVisible(IECatDataContext eCatDataContext)
        {
            Guid eCatSourceId = Guid.Parse("90C48F79-AEE0-4D04-A50E-8B540D27094C");
            Guid eCatCollectionId = Guid.Parse("716C5874-05F3-4652-867B-22BABE3C634D");

            DbSet<TelveVo.eCatalogue.DataModel.Data.Entities.Collection> eCatCollections = eCatDataContext?.Collections;
            TelveVo.eCatalogue.DataModel.Data.Entities.Collection eCatCollection = eCatCollections?.FirstOrDefault(c => c.ID == eCatCollectionId);
            if (eCatCollection != null)
            {
                eCatCollections.Remove(eCatCollection);
            }

            DbSet<TelveVo.eCatalogue.DataModel.Data.Entities.Source> eCatSources = eCatDataContext?.Sources;
            TelveVo.eCatalogue.DataModel.Data.Entities.Source eCatSource = eCatSources?.FirstOrDefault(s => s.ID == eCatSourceId);
            if (eCatSource != null)
            {
                eCatSources.Remove(eCatSource);
            }

            if (eCatSource != null || eCatCollection != null)
            {
                eCatDataContext.SaveChanges();
            }
        }

        /// <summary>
        /// Returns the registered section; when none is registered, exports a new one into the
        /// application container, refreshes and asks again, falling back to a fresh instance that
        /// the service does not hold.
        /// </summary>
        private static Settings.ILandaliaOlpAddOnSection GetConfigurationSection(IApplicationSettingService settingService)
        {
            Settings.ILandaliaOlpAddOnSection configSection = settingService.GetSection<Settings.ILandaliaOlpAddOnSection>();
            if (configSection != null)
            {
                return configSection;
            }

            AppLoader.Instance.AddExportedValue<ISection>(new Settings.LandaliaOlpAddOnSection());
            settingService.RefreshSections();
            return settingService.GetSection<Settings.ILandaliaOlpAddOnSection>() ?? new Settings.LandaliaOlpAddOnSection();
        }

        /// <summary>
        /// The sequence is lazy, so under Any in EnsureLicense the main-feature lookup and later
        /// names are only reached when earlier names are unavailable.
        /// </summary>
        private static IEnumerable<string> GetFeatureNamesToTest(string featureName, ILicensingService licensingService)
        {
            yield return featureName;
            LicensingServiceFeature mainFeature = licensingService.GetMainFeatureForVirtualFeature("landalia_olp_virtual", "4.10");
            if (mainFeature.HasValues)
            {
                yield return mainFeature.Name;
            }

            // Example: "landalia_olp_virtual" becomes "landalia_olp".
            yield return featureName.Replace("_virtual", string.Empty);
        }

        /// <summary>
        /// The license counts as valid when any candidate feature name has an availability other
        /// than the default value, and only then is the add-on license handle requested.
        /// </summary>
        private void EnsureLicense()
        {
            if (!this.IsEnabled)
            {
                return;
            }

            try
            {
                bool licenseIsValid = GetFeatureNamesToTest("landalia_olp_virtual", this.licensingService)
                    .Any(f => this.licensingService.GetFeatureAvailability(f, "4.10") != default(FeatureAvailability));
                if (!licenseIsValid)
                {
                    this.IsEnabled = false;
                    this.addOnLicense = null;
                    return;
                }

                this.addOnLicense = this.licensingService.GetAddOnLicense("landalia_olp_virtual", "4.10", null);
            }
            catch
            {
                // Any exception from the licensing calls disables the add-on the same way a failed
                // check does.
                this.addOnLicense = null;
                this.IsEnabled = false;
            }
        }

        private void OnApplicationInitializedChanged(object sender, EventArgs e)
        {
            // Unsubscribing first makes this run once, whether or not the add-on is enabled.
            this.application.InitializedChanged -= this.OnApplicationInitializedChanged;
            if (this.IsEnabled)
            {
                return;
            }

            EnsureOptionsSourceIsNotVisible(this.eCatDataContext);
        }

        /// <summary>
        /// restartRequired is true when the current state differs from the start state, which adds
        /// the restart notice to the title.
        /// </summary>
        private void SetTitle(bool restartRequired)
        {
            if (this.titleTextBlock != null)
            {
                this.titleTextBlock.Text = $"{Properties.Resources.Title}{(restartRequired ? " - " + Properties.Resources.RestartRequired : string.Empty)}";
            }
        }
        #endregion
    }
}
