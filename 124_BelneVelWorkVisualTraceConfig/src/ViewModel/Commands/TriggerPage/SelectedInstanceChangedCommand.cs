/*
 * Computes one instance selection from the trigger page's available instances and its selected
 * instance, and assigns it to every available feature trigger when executed. The instance manager
 * and the indexed string accessor are fetched from the service provider on first use and cached in
 * fields. The two localized axis strings are looked up on each execution and passed to the
 * instance manager. The command can run only while the page has a feature trigger collection.
 */
using System;

using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

using JetBrains.Annotations;

using BelneVel.Common.ResourceAccess;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.TriggerPage
{
    /// <summary>
    /// This command applies the selected instances to all available feature triggers.
    /// </summary>
    public class SelectedInstanceChangedCommand : ParameterlessCommandBase
    {
        public SelectedInstanceChangedCommand([NotNull] ITriggerPageViewModel triggerPageViewModel, [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (triggerPageViewModel == null)
                throw new ArgumentNullException(nameof(triggerPageViewModel));
            if (traceConfigurationServiceProvider == null)
                throw new ArgumentNullException(nameof(traceConfigurationServiceProvider));

            this.triggerPageViewModel = triggerPageViewModel;
            this.traceConfigurationServiceProvider = traceConfigurationServiceProvider;
        }

        public override bool CanExecute()
        {
            // Execute loops over this collection, so disallowing execution while it is null keeps
            // that loop from running on a null sequence.
            return triggerPageViewModel.AvailableFeatureTriggers != null;
        }

        public override void Execute()
        {
            var selectedInstances = InstanceManager.GetInstances(triggerPageViewModel.AvailableInstances, triggerPageViewModel.SelectedInstance, ResourceAccessor.Strings["AllAxes"], ResourceAccessor.Strings["BaseAxes"]);
            foreach (var featureTrigger in triggerPageViewModel.AvailableFeatureTriggers)
            {
                featureTrigger.Instances = selectedInstances;
            }
        }

        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;
        private readonly ITriggerPageViewModel triggerPageViewModel;


        #region Members

        /// <summary>
        /// Backing fields for the lazily resolved services below; they start null and are set on
        /// first property access.
        /// </summary>
        IInstanceManager instanceManager;
        IIndexedResourceAccessor resourceAccessor;

        #endregion

        #region Properties

        IInstanceManager InstanceManager
        {
            // The first read asks the provider with a null argument and caches the result; if the
            // provider returns null, the next read asks again.
            get { return instanceManager ?? (instanceManager = traceConfigurationServiceProvider.GetService<IInstanceManager>(null)); }
        }

        IIndexedResourceAccessor ResourceAccessor
        {
            get { return resourceAccessor ?? (resourceAccessor = traceConfigurationServiceProvider.GetService<IIndexedResourceAccessor>(null)); }
        }


        #endregion

    }
}
