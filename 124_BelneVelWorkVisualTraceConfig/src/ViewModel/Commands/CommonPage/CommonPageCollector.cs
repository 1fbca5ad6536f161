/*
 * Copies the common page's pre-trigger, record time and record name onto a trace configuration
 * passed in by the caller. The view model is given once at construction, and each Collect call
 * reads its CommonPageVM again. A missing pre-trigger falls back to the option configuration's
 * default, or to 50 when there is no option configuration.
 */
using System;
using JetBrains.Annotations;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.Logic;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage
{
    /// <summary>
    /// Writes all values from the common page view model into the passed in configuration.
    /// </summary>
    public class CommonPageCollector : ITraceConfigurationCollector
    {
        private readonly TraceConfigurationViewModel traceConfigurationViewModel;

        public CommonPageCollector([NotNull] TraceConfigurationViewModel traceConfigurationViewModel)
        {
            if (traceConfigurationViewModel == null)
            {
                throw new ArgumentNullException(nameof(traceConfigurationViewModel));
            }
            this.traceConfigurationViewModel = traceConfigurationViewModel;
        }

        public void Collect(DataContracts.Model.Configuration.TraceConfiguration traceConfiguration)
        {
            if (traceConfiguration == null)
            {
                throw new ArgumentNullException(nameof(traceConfiguration));
            }

            ICommonPageViewModel commonPage = this.traceConfigurationViewModel.CommonPageVM;
            // The fallback is used only when the page has no pre-trigger. For example, with
            // PreTrigger null and TraceOptionConfiguration null, the configuration gets 50.
            var defaultPreTrigger = this.traceConfigurationViewModel.TraceOptionConfiguration != null ? this.traceConfigurationViewModel.TraceOptionConfiguration.DefaultPreTrigger : 50;
            traceConfiguration.PreTrigger = commonPage.PreTrigger ?? defaultPreTrigger;
            // A null RecordTime becomes the default value of its underlying type rather than null.
            traceConfiguration.Time = commonPage.RecordTime.GetValueOrDefault();
            // The name is copied as it stands, so an empty page yields a null Basename.
            traceConfiguration.Basename = commonPage.RecordName;
        }
    }
}
