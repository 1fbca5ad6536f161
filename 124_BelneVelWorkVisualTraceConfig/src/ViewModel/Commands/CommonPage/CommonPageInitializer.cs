/*
 * Fills the common page view model from the loaded trace configuration, or clears its fields when
 * nothing is loaded. Initialize caches the page, calls Reset, and then copies PreTrigger, Time and
 * Basename if a loaded configuration exists. Reset clears the fields only when no loaded
 * configuration is present. It does nothing until Initialize has cached a page.
 */
using System;
using JetBrains.Annotations;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage
{
    /// <summary>
    /// Initializes the common page of the trace configuration.
    /// </summary>
    public class CommonPageInitializer : ITraceConfigurationViewModelInitializer
    {
        private readonly ITraceConfigurationViewModel traceConfigurationViewModel;
        /// <summary>
        /// Stays null until Initialize finds a page, and Reset uses that null to skip clearing.
        /// </summary>
        private ICommonPageViewModel commonPageViewModel;

        public CommonPageInitializer([NotNull] TraceConfigurationViewModel traceConfigurationViewModel)
        {
            if (traceConfigurationViewModel == null)
            {
                throw new ArgumentNullException(nameof(traceConfigurationViewModel));
            }

            this.traceConfigurationViewModel = traceConfigurationViewModel;
            // Fixed at 1 for every instance; the private setter is used only here.
            this.ExecutionOrder = 1;
        }

        public int ExecutionOrder { get; private set; }

        public void Initialize()
        {
            if (this.traceConfigurationViewModel.CommonPageVM == null)
            {
                // With no page, the cached field keeps its previous value, so a later Reset may
                // still act on an older page.
                return;
            }

            this.commonPageViewModel = this.traceConfigurationViewModel.CommonPageVM;
            // When a loaded configuration exists, Reset leaves the fields alone and the lines
            // below overwrite them. When none exists, Reset nulls them and the method returns just
            // after.
            this.Reset();

            // update the PreTrigger, RecordName and RecordTime views
            if (this.traceConfigurationViewModel.LoadedConfigurationContainer?.TraceConfiguration == null)
            {
                return;
            }

            var loadedConfig = this.traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration;
            this.commonPageViewModel.PreTrigger = loadedConfig.PreTrigger;
            this.commonPageViewModel.RecordTime = loadedConfig.Time;
            this.commonPageViewModel.RecordName = loadedConfig.Basename;
        }

        /// <summary>
        /// Can be called on its own. It is a no-op both before a page is cached and while a loaded
        /// configuration is present.
        /// </summary>
        public void Reset()
        {
            // only set properties to null if there is no loaded config set
            if (this.commonPageViewModel != null && this.traceConfigurationViewModel.LoadedConfigurationContainer?.TraceConfiguration == null)
            {
                this.commonPageViewModel.PreTrigger = null;
                this.commonPageViewModel.RecordTime = null;
                this.commonPageViewModel.RecordName = null;
            }
        }
    }
}
