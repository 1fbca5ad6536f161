namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.ChannelPage
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using BelneVel.Common.ResourceAccess;
    using BelneVel.Contracts.Trace.Model.Features;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

    using JetBrains.Annotations;

    using BelneVel.CoreUtil.ExtensionMethods;

    /// <summary>
    /// The SelectedChannelTraceFeatureChangedCommand.
    /// </summary>
    public class SelectedChannelTraceFeatureChangedCommand : ParameterlessCommandBase
    {
        #region Fields

        /// <summary>
        /// Holds a reference to the configuration service provider.
        /// </summary>
        private readonly ITraceConfigurationServiceProvider traceConfigurationServiceProvider;

        /// <summary>
        /// Holds a reference to the view model for the user page.
        /// </summary>
        [NotNull]
        private readonly IUserPageViewModel userPageViewModel;

        /// <summary>
        /// Holds the lazily requested instance manager.
        /// </summary>
        private IInstanceManager instanceManager;

        /// <summary>
        /// Holds the lazily requested channel manager.
        /// </summary>
        private IChannelManager channelManager;

        /// <summary>
        /// Holds the lazily requested resource accessor.
        /// </summary>
        private IIndexedResourceAccessor resourceAccessor;

        #endregion Fields

        #region Private Properties

        /// <summary>
        /// Gets the service <see cref="IInstanceManager"/> from request.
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

        /// <summary>
        /// Gets the service <see cref="IChannelManager"/> from request.
        /// </summary>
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

        /// <summary>
        /// Gets the service <see cref="IIndexedResourceAccessor"/> from request.
        /// </summary>
        private IIndexedResourceAccessor ResourceAccessor
        {
            get
            {
                if (this.resourceAccessor == null)
                {
                    this.resourceAccessor =
                       this.traceConfigurationServiceProvider.GetService<IIndexedResourceAccessor>();
                }

                return this.resourceAccessor;
            }
        }

        #endregion Private Properties

        #region Construction and Finalization

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectedChannelTraceFeatureChangedCommand"/> class.
        /// </summary>
        /// <param name="userPageViewModel">
        /// The user page view model.
        /// </param>
        /// <param name="traceConfigurationServiceProvider">
        /// THe service provider.
        /// </param>
        public SelectedChannelTraceFeatureChangedCommand(
            [NotNull] IUserPageViewModel userPageViewModel,
            [NotNull] ITraceConfigurationServiceProvider traceConfigurationServiceProvider)
        {
            if (userPageViewModel == null)
            {
                throw new ArgumentNullException("userPageViewModel");
            }

            if (traceConfigurationServiceProvider == null)
            {
                throw new ArgumentNullException("traceConfigurationServiceProvider");
            }

            this.userPageViewModel = userPageViewModel;
            this.traceConfigurationServiceProvider = traceConfigurationServiceProvider;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Set if there are any AvailableTraceFeatures
        /// </summary>
        public override bool CanExecute()
        {
            // Throws if Parent is null. The command is enabled only when at least one trace
            // feature exists.
            return this.userPageViewModel.Parent.AvailableTraceFeatures != null
                   && this.userPageViewModel.Parent.AvailableTraceFeatures.Any();
        }

        /// <summary>
        /// Update all related lists and values.
        /// </summary>
        public override void Execute()
        {
            // When no feature is selected, the first available one is chosen, and this may still
            // be null.
            if (this.userPageViewModel.SelectedTraceFeature == null)
            {
                this.userPageViewModel.SelectedTraceFeature =
                   this.userPageViewModel.Parent.AvailableTraceFeatures.FirstOrDefault();
            }

            // update available instances
            this.userPageViewModel.ChannelFilter = string.Empty;
            // The order matters: the instances are filled first because SetAvailableChannels reads
            // SelectedInstance and AvailableInstances, and the rate is set last.
            SetAvailableInstances(this.userPageViewModel, this.InstanceManager, this.ResourceAccessor);

            // update available channels
            SetAvailableChannels(this.userPageViewModel, this.ChannelManager, this.ResourceAccessor);

            // update selected rate
            SetSelectedRate(this.userPageViewModel);
        }
        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Updates the available instances.
        /// </summary>
        /// <param name="userPageViewModel">
        /// The user page view model.
        /// </param>
        /// <param name="instanceManager">
        /// The service used to determine all available instances.
        /// </param>
        /// <param name="resourceAccessor">
        /// The resource used to access names of instances.
        /// </param>
        private static void SetAvailableInstances(
            IUserPageViewModel userPageViewModel,
            IInstanceManager instanceManager,
            IIndexedResourceAccessor resourceAccessor)
        {
            userPageViewModel.AvailableInstances.Clear();

            var instances = instanceManager.GetAvailableInstances(
                userPageViewModel.SelectedTraceFeature,
                resourceAccessor.Strings["BaseAxes"],
                resourceAccessor.Strings["AllAxes"]);

            foreach (var instance in instances)
            {
                userPageViewModel.AvailableInstances.Add(instance);
            }

            // A previous selection is kept only if it is still offered; otherwise the first
            // instance, or null when there are none, is selected.
            if (userPageViewModel.SelectedInstance == null
                || !userPageViewModel.AvailableInstances.Contains(userPageViewModel.SelectedInstance))
            {
                userPageViewModel.SelectedInstance = userPageViewModel.AvailableInstances.FirstOrDefault();
            }
        }

        /// <summary>
        /// Sets the available channels.
        /// </summary>
        /// <param name="userPageViewModel">
        /// The user page view model.
        /// </param>
        /// <param name="channelManager">
        /// The service used to determine available channel details.
        /// </param>
        /// <param name="resourceAccessor">
        /// The service used to access texts for indicating all instances.
        /// </param>
        private static void SetAvailableChannels(
            IUserPageViewModel userPageViewModel,
            IChannelManager channelManager,
            IIndexedResourceAccessor resourceAccessor)
        {
            if (userPageViewModel.SelectedTraceFeature == null)
            {
                userPageViewModel.AvailableChannels.Clear();
                return;
            }

            var instances = new List<int>();
            var selectedInstance = userPageViewModel.SelectedInstance;
            TraceFeatureData tempFeature = userPageViewModel.SelectedTraceFeature.TraceFeature;

            // A null or empty instance leaves the list empty, and the channel manager is then
            // called with no instances.
            if (!string.IsNullOrEmpty(selectedInstance))
            {
                int result;
                // The selection is compared with the localized display texts, so the comparison
                // only works if the same resource strings were used to fill the list.
                if (selectedInstance == resourceAccessor.Strings["AllAxes"])
                {
                    foreach (var availableInstance in userPageViewModel.AvailableInstances)
                    {
                        // Entries that are not numbers, such as the "All" and "Base" texts, are
                        // skipped.
                        if (int.TryParse(availableInstance, out result))
                        {
                            instances.Add(result);
                        }
                    }
                }
                else if (selectedInstance == resourceAccessor.Strings["BaseAxes"])
                {
                    // Base axes always map to instances 1 to 6; the upper bound 7 is excluded by
                    // the loop condition.
                    for (var i = 1; i < 7; i++)
                    {
                        instances.Add(i);
                    }
                }
                else if (int.TryParse(selectedInstance, out result))
                {
                    instances.Add(result);
                }
            }

            // The channels are fetched before the bound list is cleared, so if the fetch throws,
            // the previous list is kept.
            var channels = new ObservableCollection<ChannelDetails>(
                channelManager.GetChannelDetails(
                    tempFeature,
                    instances,
                    false,
                    true,
                    new[] { "IO", "AnalogIO" }));

            userPageViewModel.AvailableChannels.Clear();

            foreach (var availableChannel in channels)
            {
                userPageViewModel.AvailableChannels.Add(availableChannel);
            }
        }

        /// <summary>
        /// Sets the selected rate.
        /// </summary>
        /// <param name="userPageViewModel">
        /// The user page view model.
        /// </param>
        private static void SetSelectedRate(IUserPageViewModel userPageViewModel)
        {
            if (userPageViewModel.SelectedTraceFeature == null)
            {
                return;
            }

            // If the feature lists no rates, FirstOrDefault returns the default value of the rate
            // type.
            userPageViewModel.SelectedRate = userPageViewModel.SelectedTraceFeature.TraceFeature.Rates.FirstOrDefault();
        }
        #endregion Private methods
    }
}
