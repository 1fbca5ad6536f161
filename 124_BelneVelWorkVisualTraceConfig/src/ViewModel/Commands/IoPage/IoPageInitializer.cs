/*
 * Fills the I/O page view model from the parent's trace features and loaded configuration.
 * Initialize first clears the selected I/O channels through Reset and empties the available list.
 * PrepareAvailableIOChannels then picks out the I/O and analog I/O features by their module names
 * and asks the channel manager for each one's channel details. Those details fill
 * AvailableIOChannels, and the two features it found are passed on to PrepareIOChannels, which
 * adds the channels of matching modules in the loaded configuration to IOChannels. Finally the
 * first available channel is selected.
 */
namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.IoPage
{
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.Contracts.Trace;
    using BelneVel.Contracts.Trace.Model.Features;
    using BelneVel.CoreUtil.Diagnostics;
    using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
    using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.PreparationHelper.Results;

    using JetBrains.Annotations;

    using BelneVel.CoreUtil.ExtensionMethods;

    /// <summary>
    /// The IoPageInitializer.
    /// </summary>
    public class IoPageInitializer : ITraceConfigurationViewModelInitializer
    {
        #region Constants

        /// <summary>
        /// Holds the name of the analog I/O module.
        /// </summary>
        private const string AnalogIOModuleName = "KRCIpo";

        /// <summary>
        /// Holds the name of the I/O module.
        /// </summary>
        private const string IOModuleName = "KRCIO";

        #endregion

        #region Fields

        /// <summary>
        /// Holds a reference to the Io page view model.
        /// </summary>
        [NotNull]
        private readonly IIOPageViewModel ioPageViewModel;

        /// <summary>
        /// Supplies the channel details for both the available list and the channels resolved from
        /// the loaded configuration's modules.
        /// </summary>
        private readonly IChannelManager channelManager;

        #endregion
        #region Construction and Finalization

        /// <summary>
        /// Initializes a new instance of the <see cref="IoPageInitializer"/> class.
        /// </summary>
        /// <param name="ioPageViewModel">
        /// The Io page view model.
        /// </param>
        public IoPageInitializer(
                                 IIOPageViewModel ioPageViewModel,
                                 IChannelManager channelManager)
        {
            this.ioPageViewModel = ioPageViewModel;
            this.channelManager = channelManager;
            // The private setter means this value of 3 stays fixed for the life of the instance.
            this.ExecutionOrder = 3;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Gets or sets the ExecutionOrder.
        /// </summary>
        public int ExecutionOrder { get; private set; }

        #endregion
        #region Public methods

        /// <summary>
        /// Initializes this instance. 
        /// </summary>
        public void Initialize()
        {
            // Clearing IOChannels first keeps repeated Initialize calls from appending the
            // loaded-configuration channels a second time.
            this.Reset();

            // Free all available Io channels
            ioPageViewModel.AvailableIOChannels.Clear();

            // Parent must be non-null here. A null or empty feature list gives a result with no
            // channels and two null feature configs, so PrepareIOChannels then adds nothing.
            var availableChannelResult = PrepareAvailableIOChannels(
                ioPageViewModel.Parent.AvailableTraceFeatures,
                channelManager);

            // Fill ObservableCollection outside the method.
            availableChannelResult.IoChannels.ForEach(channel => ioPageViewModel.AvailableIOChannels.Add(channel));

            // Add all Io channels which are currently selected
            this.PrepareIOChannels(
                availableChannelResult.IoFeatureConfig,
                availableChannelResult.AnalogIoFeatureConfig);

            // Set current Selection
            this.SetSelectedChannel();
        }

        /// <summary>
        /// Resets the IO-PageViewModel.
        /// </summary>
        public void Reset()
        {
            // Returns without change when the view model or its IOChannels collection is null, so
            // Reset can be called in either state.
            if (ioPageViewModel == null || ioPageViewModel.IOChannels == null)
            {
                return;
            }

            ioPageViewModel.IOChannels.Clear();
        }

        /// <summary>
        /// Static and internal; it returns the found features and their channels in a result object
        /// rather than writing to a view model. For example, features named "KRCIO", "KRCIpo" and
        /// "Other" set IoFeatureConfig and AnalogIoFeatureConfig and ignore "Other". If a name
        /// appears more than once, the last matching feature is kept.
        /// </summary>
        internal static PrepareAvailableIoChannelResult PrepareAvailableIOChannels(
            IList<TraceFeatureDetail> availableTraceFeatures,
            IChannelManager channelManager)
        {
            var availableChannelResult = new PrepareAvailableIoChannelResult();

            if (availableTraceFeatures != null && availableTraceFeatures.Any())
            {
                foreach (var availableFeatureDetail in availableTraceFeatures)
                {
                    if (availableFeatureDetail.TraceFeature.Name == IOModuleName)
                    {
                        availableChannelResult.IoFeatureConfig = availableFeatureDetail.TraceFeature;
                        // Skipping ahead is harmless because a feature named as the I/O module
                        // cannot also carry the analog I/O module name.
                        continue;
                    }

                    if (availableFeatureDetail.TraceFeature.Name == AnalogIOModuleName)
                    {
                        availableChannelResult.AnalogIoFeatureConfig =
                            availableFeatureDetail.TraceFeature;
                    }
                }
            }

            // Each feature asks the channel manager only for its own category, "IO" or
            // "AnalogIO".
            if (availableChannelResult.IoFeatureConfig != null)
            {
                foreach (var channel in channelManager.GetChannelDetails(
                    availableChannelResult.IoFeatureConfig,
                    null,
                    true,
                    false,
                    new[] { "IO" }))
                {
                    availableChannelResult.IoChannels.Add(channel);
                }
            }

            // Appending analog channels after the I/O loop leaves the combined list ordered with
            // all I/O channels first, then all analog I/O channels.
            if (availableChannelResult.AnalogIoFeatureConfig != null)
            {
                foreach (var channel in channelManager.GetChannelDetails(
                    availableChannelResult.AnalogIoFeatureConfig,
                    null,
                    true,
                    false,
                    new[] { "AnalogIO" }))
                {
                    availableChannelResult.IoChannels.Add(channel);
                }
            }

            return availableChannelResult;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Selects the first available channel. An empty or null list leaves the current selection
        /// as it is.
        /// </summary>
        private void SetSelectedChannel()
        {
            if (ioPageViewModel.AvailableIOChannels != null && ioPageViewModel.AvailableIOChannels.Count > 0)
            {
                ioPageViewModel.SelectedAvailableIOChannel = ioPageViewModel.AvailableIOChannels[0];
            }
        }

        /// <summary>
        /// Prepares IO Channels that already are part of the Configuration.
        /// </summary>
        /// <param name="iofeatureConfig">
        /// The trace feature data for Io Channels.
        /// </param>
        /// <param name="analogIoFeatureConfig">
        /// The trace feature data for Analog Io Channels.
        /// </param>
        private void PrepareIOChannels(TraceFeatureData iofeatureConfig, TraceFeatureData analogIoFeatureConfig)
        {
            // Returns silently when there is no loaded container, trace configuration or module
            // collection, so a fresh configuration starts with no selected I/O channels.
            if (ioPageViewModel.Parent.LoadedConfigurationContainer == null
                || ioPageViewModel.Parent.LoadedConfigurationContainer.TraceConfiguration == null
                || ioPageViewModel.Parent.LoadedConfigurationContainer.TraceConfiguration.Modules == null)
            {
                return;
            }

            foreach (var configurationModule
                in ioPageViewModel.Parent.LoadedConfigurationContainer.TraceConfiguration.Modules.Module)
            {
                // Null module entries are skipped so one missing entry does not stop the rest of
                // the loop.
                if (configurationModule == null)
                {
                    continue;
                }

                // A module is linked to a feature only when its name equals the feature's name.
                // The page's current grouping flag is passed on, so loaded channels come back
                // grouped or ungrouped to match the view.
                if (iofeatureConfig != null && configurationModule.Name == iofeatureConfig.Name)
                {
                    this.channelManager
                        .GetChannelDetailsByIds(
                            iofeatureConfig,
                            configurationModule,
                            this.ioPageViewModel.SelectedChannelsAreGrouped,
                            false,
                            new[] { "IO" })
                        .ForEach(x => this.ioPageViewModel.IOChannels.Add(x));
                }

                // Same lookup for the analog I/O feature, restricted to the "AnalogIO" category.
                // Because the two feature names differ, a module adds channels through at most one
                // of these branches.
                if (analogIoFeatureConfig != null && configurationModule.Name == analogIoFeatureConfig.Name)
                {
                    this.channelManager
                        .GetChannelDetailsByIds(
                            analogIoFeatureConfig,
                            configurationModule,
                            this.ioPageViewModel.SelectedChannelsAreGrouped,
                            false,
                            new[] { "AnalogIO" })
                        .ForEach(x => this.ioPageViewModel.IOChannels.Add(x));
                }
            }
        }
        #endregion
    }
}
