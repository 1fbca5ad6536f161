/*
 * Refreshes the trigger page after the selected trace feature changes. When no feature is
 * selected, Execute falls back to the parent's first available feature. It then clears the trigger
 * filter and rebuilds the available feature triggers and the available instances for that feature.
 * Triggers come from the feature's Trigger0 and its Trigger list, and each one carries a shared
 * list of parameter channel labels built from the feature's channel details. The instance manager,
 * channel manager and resource accessor are fetched from the service provider on first use and
 * cached.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Common.ResourceAccess;
using BelneVel.Contracts.Trace;
using BelneVel.Contracts.Trace.Model.Features;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.TriggerPage
{
    /// <summary>
    /// Selected trace feature change command.
    /// </summary>
    public class SelectedTraceFeatureChangedCommand : ParameterlessCommandBase
    {
        #region fields

        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;

        private readonly ITriggerPageViewModel triggerPageViewModel;

        /// <summary>
        /// The three service fields start null and are filled by their properties on first read.
        /// </summary>
        private IInstanceManager instanceManager;

        private IChannelManager channelManager;

        private IIndexedResourceAccessor resourceAccessor;

        #endregion fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectedTraceFeatureChangedCommand"/> class.
        /// </summary>
        /// <param name="triggerPageViewModel">The trigger data view model.</param>
        /// <param name="traceConfigurationServiceProvider">The trace configuration service provider.</param>
        public SelectedTraceFeatureChangedCommand([NotNull] ITriggerPageViewModel triggerPageViewModel, [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (triggerPageViewModel == null)
            {
                throw new System.ArgumentNullException("triggerPageViewModel");
            }

            if (traceConfigurationServiceProvider == null)
            {
                throw new System.ArgumentNullException("traceConfigurationServiceProvider");
            }

            this.triggerPageViewModel = triggerPageViewModel;
            this.traceConfigurationServiceProvider = traceConfigurationServiceProvider;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Each of these properties asks the provider only while its field is still null.
        /// </summary>
        private IInstanceManager InstanceManager
        {
            get
            {
                if (this.instanceManager == null)
                {
                    this.instanceManager = this.traceConfigurationServiceProvider.GetService<IInstanceManager>();
                }

                return this.instanceManager;
            }
        }

        private IChannelManager ChannelManager
        {
            get
            {
                if (this.channelManager == null)
                {
                    this.channelManager = this.traceConfigurationServiceProvider.GetService<IChannelManager>();
                }

                return this.channelManager;
            }
        }

        private IIndexedResourceAccessor ResourceAccessor
        {
            get
            {
                if (this.resourceAccessor == null)
                {
                    this.resourceAccessor = this.traceConfigurationServiceProvider.GetService<IIndexedResourceAccessor>();
                }

                return this.resourceAccessor;
            }
        }

        #endregion Properties

        #region Overrides

        /// <summary>
        /// Determines whether the command can execute.
        /// </summary>
        /// <returns>True if the command can execute otherwise false.</returns>
        public override bool CanExecute()
        {
            // Enabled only when the parent view model lists at least one trace feature.
            return this.triggerPageViewModel.Parent.AvailableTraceFeatures != null && 
                this.triggerPageViewModel.Parent.AvailableTraceFeatures.Any();
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        public override void Execute()
        {
            // With no feature selected, the first available one is taken. FirstOrDefault leaves
            // the selection null when the list is empty, a case CanExecute rules out.
            if (this.triggerPageViewModel.SelectedTraceFeature == null)
            {
                var featureDetail = 
                    this.triggerPageViewModel.Parent.AvailableTraceFeatures.FirstOrDefault();

                this.triggerPageViewModel.SelectedTraceFeature = featureDetail;
            }

            // The filter is reset to an empty string before the trigger list is rebuilt for the
            // new feature.
            this.triggerPageViewModel.TriggerFilter = string.Empty;
            // Triggers are rebuilt first, then instances. Both read the SelectedTraceFeature
            // settled above.
            this.SetAvailableTriggers();
            this.SetAvailableInstances();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds one adapter per trigger: Trigger0 first, then each entry of Triggers.Trigger in
        /// order. For example, Trigger0 plus two listed triggers gives three adapters. All adapters
        /// share the feature's Name and the same parameterChannels collection instance.
        /// </summary>
        private static List<FeatureTriggerAdapter> GetAllTriggers(
            TraceFeatureData traceFeatureData, 
            ObservableCollection<string> parameterChannels)
        {
            var triggers = new List<FeatureTriggerAdapter>();

            // Trigger0 is copied into a new FeatureTrigger that carries only its ID and Name. The
            // listed triggers are wrapped as they are.
            var trigger0 =
                new FeatureTrigger
                {
                    ID = traceFeatureData.Triggers.Trigger0.ID,
                    Name = traceFeatureData.Triggers.Trigger0.Name
                };

            triggers.Add(new FeatureTriggerAdapter(
                trigger0,
                traceFeatureData.Name,
                parameterChannels));

            // When the Trigger list is null, only Trigger0 is returned.
            if (traceFeatureData.Triggers.Trigger != null)
            {
                foreach (FeatureTrigger trigger in traceFeatureData.Triggers.Trigger)
                {
                    triggers.Add(
                        new FeatureTriggerAdapter(
                            trigger,
                            traceFeatureData.Name,
                            parameterChannels));
                }
            }

            return triggers;
        }

        /// <summary>
        /// Turns channel details into labels of the form ID:Name. A channel with more than one
        /// sub-channel gets one label per index. A null input gives an empty collection.
        /// </summary>
        private static ObservableCollection<string> GetParameterChannels(IEnumerable<ChannelDetails> channelDetails)
        {
            var parameterChannels = new ObservableCollection<string>();

            if (channelDetails == null)
            {
                return parameterChannels;
            }

            foreach (var channel in channelDetails)
            {
                // A NumChannels of 1, 0 or less yields a single label without an index.
                if (channel.NumChannels <= 1)
                {
                    parameterChannels.Add(channel.ID + ":" + channel.Name);
                }
                else
                {
                    // The ID is offset by the index. For a numeric ID 10, name Pos and NumChannels
                    // 3, this yields 10:Pos[0], 11:Pos[1] and 12:Pos[2].
                    for (int i = 0; i < channel.NumChannels; i++)
                    {
                        parameterChannels.Add((channel.ID + i) + ":" + channel.Name + "[" + i + "]");
                    }
                }
            }

            return parameterChannels;
        }

        /// <summary>
        /// Rebuilds AvailableInstances for the selected feature and keeps SelectedInstance pointing
        /// into the new list where possible.
        /// </summary>
        private void SetAvailableInstances()
        {
            this.triggerPageViewModel.AvailableInstances.Clear();

            if (this.triggerPageViewModel.SelectedTraceFeature != null)
            {
                // The feature is passed to the instance manager together with the strings read
                // from the resource accessor under the BaseAxes and AllAxes keys.
                var instances = this.InstanceManager.GetAvailableInstances(
                    this.triggerPageViewModel.SelectedTraceFeature,
                    this.ResourceAccessor.Strings["BaseAxes"],
                    this.ResourceAccessor.Strings["AllAxes"]);

                foreach (var instance in instances)
                {
                    this.triggerPageViewModel.AvailableInstances.Add(instance);
                }
            }

            // The selection moves to the first instance only when the current one is missing from
            // the new list. With an empty list, SelectedInstance is left as it was.
            if (this.triggerPageViewModel.AvailableInstances.Any() && 
                !this.triggerPageViewModel.AvailableInstances.Contains(this.triggerPageViewModel.SelectedInstance))
            {
                this.triggerPageViewModel.SelectedInstance = 
                    this.triggerPageViewModel.AvailableInstances.FirstOrDefault();
            }
        }

        private void SetAvailableTriggers()
        {
            // Without any available features, the trigger list is emptied and nothing else is
            // built.
            if (this.triggerPageViewModel.Parent.AvailableTraceFeatures == null ||
                !this.triggerPageViewModel.Parent.AvailableTraceFeatures.Any())
            {
                if (this.triggerPageViewModel.AvailableFeatureTriggers != null)
                {
                    this.triggerPageViewModel.AvailableFeatureTriggers.Clear();
                }

                return;
            }

            // SelectedTraceFeature is used without a null check. When the feature list is
            // non-empty, Execute has already filled it.
            var parameterChannels = GetParameterChannels(
                this.ChannelManager.GetChannelDetails(
                    this.triggerPageViewModel.SelectedTraceFeature.TraceFeature,
                    new List<int>()));

            var availableTriggers =
                GetAllTriggers(this.triggerPageViewModel.SelectedTraceFeature.TraceFeature, parameterChannels);

            // The existing collection is cleared and refilled rather than replaced, so the view
            // model keeps the same collection instance.
            this.triggerPageViewModel.AvailableFeatureTriggers.Clear();

            foreach (var trigger in availableTriggers)
            {
                this.triggerPageViewModel.AvailableFeatureTriggers.Add(trigger);
            }
        }

        #endregion
    }
}
