/*
 * Fills the user page view model from the loaded trace configuration and the trace features that
 * are available. Initialize first clears the filter and the grouped selection. It then picks the
 * "NextGenDrive" and "KRCIpo" features and rebuilds the grouped selected channels from the
 * configuration's modules. Next it builds the list of available channels with instance info, and
 * finally runs the selected-feature-changed command. The order of these steps matters. Building
 * the instance-info list reads the two features set earlier, and it reads GroupedSelectedChannels
 * to mark which instances are already active.
 */
namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.UserPage
{
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.Contracts.Trace;
    using BelneVel.SmartHMI.Trace.util;
    using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
    using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.ChannelPage;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

    public class UserPageInitializer : ITraceConfigurationViewModelInitializer
    {
        private readonly IChannelManager channelManager;

        private readonly TraceConfigurationViewModel traceConfigurationViewModel;

        private readonly IUserPageViewModel userPageViewModel;

        private readonly SelectedChannelTraceFeatureChangedCommand selectedChannelTraceFeatureChangedCommand;

        public UserPageInitializer(
            TraceConfigurationViewModel traceConfigurationViewModel,
            IUserPageViewModel userPageViewModel,
            SelectedChannelTraceFeatureChangedCommand selectedChannelTraceFeatureChangedCommand,
            IChannelManager channelManager)
        {
            this.traceConfigurationViewModel = traceConfigurationViewModel;
            this.userPageViewModel = userPageViewModel;

            this.selectedChannelTraceFeatureChangedCommand = selectedChannelTraceFeatureChangedCommand;
            this.channelManager = channelManager;

            // ExecutionOrder is fixed at 4 for every instance and can only change inside this
            // class.
            this.ExecutionOrder = 4;
        }

        public int ExecutionOrder { get; private set; }

        public void Initialize()
        {
            // Reset runs first, so the later steps start from an empty filter, an empty grouped
            // selection and check boxes that match it.
            this.Reset();
            SetSelectableFeatures(this.traceConfigurationViewModel, this.userPageViewModel);
            SetSelectedChannels(this.traceConfigurationViewModel, this.userPageViewModel, this.channelManager);
            SetAvailableChannelsWithInstanceInfo(this.traceConfigurationViewModel, this.userPageViewModel, this.channelManager);

            // The command runs last, after both channel lists have been rebuilt, so it sees the
            // final state.
            this.selectedChannelTraceFeatureChangedCommand.Execute();
        }

        /// <summary>
        /// Resets the current view model.
        /// </summary>
        public void Reset()
        {
            // Without a view model there is nothing to reset, so the filter and check boxes stay
            // untouched.
            if (this.userPageViewModel == null)
            {
                return;
            }

            this.userPageViewModel.ChannelFilter = string.Empty;

            if (this.userPageViewModel.GroupedSelectedChannels != null)
            {
                this.userPageViewModel.GroupedSelectedChannels.Clear();
                // The check boxes are synced right after the clear so that no box stays ticked for
                // a channel that is no longer selected.
                UserPageCommandHelper.UpdateCheckBoxesFromSelectedChannels(this.userPageViewModel);
            }
        }

        private static void SetSelectableFeatures(TraceConfigurationViewModel traceConfigurationViewModel, IUserPageViewModel userPageViewModel)
        {
            // When no version or no display version is set, both feature properties keep whatever
            // values they had before.
            var version = traceConfigurationViewModel.LoadedConfigurationContainer.Version;

            // return if no version is set
            if (version == null || string.IsNullOrEmpty(version.DisplayVersion))
            {
                return;
            }

            // LastOrDefault means the last feature with this exact name wins if several match. If
            // none matches, the property becomes null and its block in
            // SetAvailableChannelsWithInstanceInfo is skipped.
            userPageViewModel.NextGenDriveFeature = traceConfigurationViewModel.AvailableTraceFeatures.LastOrDefault(feature => feature.TraceFeature.Name.Equals("NextGenDrive"));

            userPageViewModel.KrcIpoFeature = traceConfigurationViewModel.AvailableTraceFeatures.LastOrDefault(feature => feature.TraceFeature.Name.Equals("KRCIpo"));
        }

        private static void SetAvailableChannelsWithInstanceInfo(TraceConfigurationViewModel traceConfigurationViewModel, IUserPageViewModel userPageViewModel, IChannelManager channelManager)
        {
            // The list is cleared before the version check, so it ends up empty when no version is
            // set.
            userPageViewModel.AvailableChannelsWithInstanceInfo.Clear();

            var version = traceConfigurationViewModel.LoadedConfigurationContainer.Version;

            // return if no version is set
            if (version == null || string.IsNullOrEmpty(version.DisplayVersion))
            {
                return;
            }

            if (userPageViewModel.NextGenDriveFeature != null)
            {
                var instanceList = new List<int>();

                // The channel details are requested with an empty instance list. Only IDs found in
                // GoodListNextGenDrive are turned into adapters.
                foreach (var instanceDetails in channelManager.GetChannelDetails(userPageViewModel.NextGenDriveFeature.TraceFeature, instanceList, userPageViewModel.SelectedChannelsAreGrouped, true, "IO", "AnalogIO"))
                {
                    ChannelDetails myInstanceDetails;
                    if (UserPageViewModel.GoodListNextGenDrive.Contains(instanceDetails.ID))
                    {
                        myInstanceDetails = instanceDetails;

                        // This query is deferred. It is evaluated when SetActiveInstance
                        // enumerates it, and it picks the selected channels that share module
                        // name, name and ID with this entry.
                        var details = userPageViewModel.GroupedSelectedChannels.SelectMany(c => c.ChannelDetails).Where(sc => sc.ModuleName == myInstanceDetails.ModuleName && sc.Name == myInstanceDetails.Name && sc.ID == myInstanceDetails.ID);

                        var newDetailsAdapter = new ChannelDetailsInstanceInfoAdapter(instanceDetails, false);
                        UserPageCommandHelper.SetActiveInstance(newDetailsAdapter, details);
                        userPageViewModel.AvailableChannelsWithInstanceInfo.Add(newDetailsAdapter);
                    }
                }
            }

            if (userPageViewModel.KrcIpoFeature != null)
            {
                List<int> instanceList = new List<int>();
                var myInstanceDetails_list = channelManager.GetChannelDetails(userPageViewModel.KrcIpoFeature.TraceFeature, instanceList, userPageViewModel.SelectedChannelsAreGrouped, true, "IO", "AnalogIO");
                // This flag keeps ID 43 to one adapter. Any later entries with ID 43 in the same
                // result are dropped.
                bool isKrcIpoIdentifiedWoAx = false;
                foreach (var instanceDetails in myInstanceDetails_list)
                {
                    ChannelDetails myInstanceDetails;

                    // ID = 43 does not belong to Instance Box and it is avaiable only once, so no AXN to attribute.
                    if (UserPageViewModel.GoodListKrcIpo.Contains(instanceDetails.ID))
                    {
                        myInstanceDetails = instanceDetails;
                        // The matches are materialised with ToList, so each branch below reuses
                        // the same list.
                        var sc_det = userPageViewModel.GroupedSelectedChannels.SelectMany(c => c.ChannelDetails).Where(sc => sc.ModuleName == myInstanceDetails.ModuleName && sc.Name == myInstanceDetails.Name && sc.ID == myInstanceDetails.ID).ToList();

                        // Every good-listed ID other than 43 gets an adapter built with true. The
                        // single ID 43 entry below is built with false.
                        if (instanceDetails.ID != 43)
                        {
                            var newDetailsAdapterKrcIpo = new ChannelDetailsInstanceInfoAdapter(instanceDetails, true);
                            UserPageCommandHelper.SetActiveInstance(newDetailsAdapterKrcIpo, sc_det);
                            userPageViewModel.AvailableChannelsWithInstanceInfo.Add(newDetailsAdapterKrcIpo);
                        }

                        // Only once IWP ID43 before AXN indentifiers
                        if (instanceDetails.ID == 43 && !isKrcIpoIdentifiedWoAx)
                        {
                            var newDetailsAdapterKrcIpo = new ChannelDetailsInstanceInfoAdapter(instanceDetails, false);
                            UserPageCommandHelper.SetActiveInstance(newDetailsAdapterKrcIpo, sc_det);
                            userPageViewModel.AvailableChannelsWithInstanceInfo.Add(newDetailsAdapterKrcIpo);
                            isKrcIpoIdentifiedWoAx = true;
                        }
                    }
                }
            }
        }

        private static void SetSelectedChannels(TraceConfigurationViewModel traceConfigurationViewModel, IUserPageViewModel userPageViewModel, IChannelManager channelManager)
        {
            // If the container, its configuration or its modules are null, the method returns
            // early. GroupedSelectedChannels then stays as Reset left it.
            if (traceConfigurationViewModel.LoadedConfigurationContainer == null
                || traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration == null
                || traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration == null
                || traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration.Modules == null)
            {
                return;
            }

            var traceConfiguration = traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration;

            var selectedChannels = new List<ChannelDetails>();

            foreach (var traceConfigurationModule in traceConfiguration.Modules.Module)
            {
                // The instance selector is stripped from the module name so that it can be
                // compared with plain trace feature names.
                var moduleNameWithoutAxis = traceConfigurationModule.Name.RemoveInstanceSelector();
                // The first feature with a matching name is used. Modules with no matching feature
                // add no channels.
                var traceFeature = traceConfigurationViewModel.AvailableTraceFeatures.FirstOrDefault(tf => tf.TraceFeature.Name == moduleNameWithoutAxis);
                if (traceFeature != null)
                {
                    selectedChannels.AddRange(channelManager.GetChannelDetailsByIds(traceFeature.TraceFeature, traceConfigurationModule, false, true, "IO", "AnalogIO"));
                }
            }

            // The grouped selection is cleared before the new channels are added, so running
            // Initialize again does not duplicate entries.
            userPageViewModel.GroupedSelectedChannels.Clear();
            UserPageCommandHelper.AddChannelDetailToGroupedSelectedChannelDetails(userPageViewModel, selectedChannels, channelManager);
        }
    }
}
