/*
 * Holds one robot's trace settings and its channel groups, built from channel configurations, and
 * publishes changes through the messenger. Configurations are grouped by group name into
 * ChannelGroupViewModel instances; one group feeds the primary y-axis and another group, or a
 * placeholder empty group, the secondary axis. Most setters send a diagram, 3D visualization or
 * time-window sync message and then a RobotConfigurationChanged message carrying a freshly
 * serialized Robot snapshot. ApplySerializedConfiguration restores such a snapshot by writing
 * fields directly and sends nothing. The instance starts listening in its constructor and reacts
 * to a diagram-colors-updated string message.
 */
using Landalia.Trace.Core;
using Landalia.Trace.Core.Message;
using Landalia.Trace.Core.Model;
using static Landalia.Trace.Core.Model.ChannelVisualization;
using Landalia.Trace.Core.Model.Serialization;
using Landalia.Trace.Ui.Properties;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;

namespace Landalia.Trace.Ui.ViewModel
{
    /// <summary>
    /// View model for robots in the Trace 2 application.
    /// The robot is the root of the view model hierarchy, to which all other
    /// view models conceptually belong.
    /// </summary>
    public class SimulatedRobotViewModel : ObservableRecipient,
        IRecipient<ValueChangedMessage<string>>  // Currently we only handle DiagramColorsUpdated
    {
        private ChannelGroupViewModel primaryGroup;
        private ChannelGroupViewModel secondaryGroup;
        /// <summary>
        /// Placeholder meaning "no secondary group"; it is never in PrimaryChannelGroups, is
        /// compared by reference, and GetAxisSettings returns null for it.
        /// </summary>
        private readonly ChannelGroupViewModel emptyGroup;
        private bool is3DSyncEnabled;
        private string robotName = string.Empty;
        private string controllerName = string.Empty;
        private int trace3DColorIndex = ColorPaletteManager.Default3DColorIndex;
        private bool isTrace3DEnabled = true;

        public ObservableCollection<ChannelGroupViewModel> PrimaryChannelGroups { get; } = new ObservableCollection<ChannelGroupViewModel>();



        #region Constructor

        public SimulatedRobotViewModel(IMessenger messenger, ChannelConfiguration[] channelConfigurations)
            : base(messenger)
        {
            ChannelConfigurations = channelConfigurations;
            // Runs after base(messenger), so new group view models get this messenger; if the
            // array is empty or every configuration is hidden, primaryGroup below ends up null.
            InitChannelGroups(channelConfigurations);

            // Initial selected channel groups
            primaryGroup = PrimaryChannelGroups.FirstOrDefault();

            emptyGroup = new ChannelGroupViewModel(Messenger, Resources.channel_group_EmptyGroup);
            secondaryGroup = emptyGroup;

            // Listen to the messages from the model
            IsActive = true;
        }

        #endregion

        #region 3D Visualization settings (Serialization relevant)

        public int Trace3DColorIndex
        {
            get => trace3DColorIndex;
            set
            {
                // Negative indices are ignored without any notification; only an actual change
                // sends the 3D and configuration messages.
                if (value >= 0 && SetProperty(ref trace3DColorIndex, value))
                {
                    Notify3DVisualizationChanged();
                    NotifyRobotConfigurationChanged();
                }
            }
        }

        public bool IsTrace3DEnabled
        {
            get => isTrace3DEnabled;
            set
            {
                if (SetProperty(ref isTrace3DEnabled, value))
                {
                    Notify3DVisualizationChanged();
                    NotifyRobotConfigurationChanged();
                }
            }
        }

        #endregion

        #region 3D Visualisation sync (Serialization relevant)

        public bool Is3DSyncEnabled
        {
            get => is3DSyncEnabled;
            set
            {
                if (SetProperty(ref is3DSyncEnabled, value))
                {
                    Notify3DSyncChanged();
                    NotifyRobotConfigurationChanged();
                }
            }
        }

        #endregion

        /// <summary>
        /// Tags every message this robot sends, so receivers can tell robots apart; init-only, so
        /// it is fixed once created.
        /// </summary>
        public Guid Id { get; init; }

        public string RobotName
        {
            get => robotName;
            set
            {
                if (value != robotName)
                {
                    // Runs before robotName is updated, so it still sees the old name: renaming
                    // "R1" to "R2" moves every channel whose component is "R1" to "R2". No
                    // configuration message is sent for this rename.
                    CheckComponentNames(robotName, value);
                    robotName = value;
                    OnPropertyChanged();
                }
            }
        }

        public string ControllerName
        {
            get => controllerName;
            set => SetProperty(ref controllerName, value);
        }

        public ChannelConfiguration[] ChannelConfigurations { get; private set; }

        // Channel groups for primary and secondary y-axis
        public ChannelGroupViewModel PrimaryGroup
        {
            get => primaryGroup;
            set
            {
                if (SetProperty(ref primaryGroup, value))
                {
                    // The primary group changed to the secondary group?
                    // -> Deselect the secondary group
                    if (ReferenceEquals(secondaryGroup, primaryGroup))
                    {
                        // This nested setter sends its own DiagramConfigChanged message before the
                        // one below.
                        SecondaryGroup = emptyGroup;
                    }

                    OnPropertyChanged();
                    // SecondaryChannelGroups leaves out the primary group, so the secondary choice
                    // list must be re-read whenever the primary changes.
                    OnPropertyChanged(nameof(SecondaryChannelGroups));
                    NotifyVisualizationChanged(ConfigChangeType.DiagramConfigChanged);
                }
            }
        }

        public ChannelGroupViewModel SecondaryGroup
        {
            get => secondaryGroup;
            set
            {
                if (SetProperty(ref secondaryGroup, value))
                {
                    OnPropertyChanged();
                    NotifyVisualizationChanged(ConfigChangeType.DiagramConfigChanged);
                }
            }
        }

        // Primary groups, plus an empty group
        public IEnumerable<ChannelGroupViewModel> SecondaryChannelGroups
        {
            get
            {
                // The empty group always comes first; other groups are compared by reference, and
                // the sequence is rebuilt on each enumeration.
                yield return emptyGroup;

                foreach (var channelGroup in PrimaryChannelGroups)
                {
                    if (!ReferenceEquals(channelGroup, primaryGroup))
                    {
                        yield return channelGroup;
                    }
                }
            }
        }

        /// <summary>
        /// Apply the settings from the serialized configuration, if possible.
        /// </summary>
        public void ApplySerializedConfiguration(Robot configuration)
        {
            // Backing fields are written instead of properties, so this method raises no property
            // changes and sends no messages.
            isTrace3DEnabled = configuration.IsTrace3DEnabled;
            trace3DColorIndex = configuration.Trace3DColorIndex;
            is3DSyncEnabled = configuration.Is3DSyncEnabled;

            foreach (var channelGroupConfiguration in configuration.ChannelGroups)
            {
                // Find the corresponding channel group
                var channelGroup = PrimaryChannelGroups.FirstOrDefault(vm => vm.Name == channelGroupConfiguration.Name);
                // Groups are matched by name; serialized groups with no matching view model are
                // skipped.
                channelGroup?.ApplySerializedConfiguration(channelGroupConfiguration);
            }

            // Apply the channel serialization settings
            foreach (var channel in PrimaryChannelGroups.SelectMany(g => g.Channels))
            {
                // Get the corresponding serialized channel settings
                var channelSettings = configuration.Channels.FirstOrDefault(channel.IsWrapperOf);
                // The first serialized entry accepted by IsWrapperOf wins; channels without one
                // keep their current settings.
                if (channelSettings != null)
                {
                    channel.ApplySerializedConfiguration(channelSettings);
                }
            }

            // Apply primary/secondary groups
            var newPrimaryGroup = PrimaryChannelGroups.FirstOrDefault(g => g.Name == configuration.PrimaryGroupName);
            // An unknown or missing primary name leaves the current primary group in place.
            if (newPrimaryGroup != null)
            {
                primaryGroup = newPrimaryGroup;
            }

            // Looked up in SecondaryChannelGroups, which already excludes the primary just chosen,
            // so the two cannot coincide; an unmatched name falls back to emptyGroup.
            secondaryGroup = SecondaryChannelGroups.FirstOrDefault(vm => vm.Name == configuration.SecondaryGroupName) ?? emptyGroup;
        }

        #region Send messages

        public void NotifyVisualizationChanged(ConfigChangeType configChangeType)
        {
            // Sends channels of both selected groups tagged with their axis, plus unit and label
            // per axis (null for an unset or empty group), followed by a full configuration
            // snapshot.
            DiagramVisualizationChanged.Send(
                Messenger,
                Id,
                CollectChannels(ChannelConfigurations),
                configChangeType,
                GetAxisSettings(primaryGroup),
                GetAxisSettings(secondaryGroup));

            NotifyRobotConfigurationChanged();
        }

        public void Notify3DVisualizationChanged()
        {
            // The color is resolved from the palette at send time, so after a palette change this
            // call sends the new color for the same index.
            Trace3DVisualizationChanged.Send(
                    Messenger,
                    Id,
                    IsTrace3DEnabled,
                    ColorPaletteManager.GetColorByIndex(Trace3DColorIndex));
        }

        public void Notify3DSyncChanged()
        {
            TimeWindowSynchronisationChanged.Send(Messenger, Id, Is3DSyncEnabled);
        }

        public void ReInitChannelGroups(ChannelConfiguration[] configurations)
        {
            // Save the selected groups for recreation (as they will be replaced)
            var tempPrimaryGroup = PrimaryGroup;
            var tempSecondaryGroup = SecondaryGroup;

            ChannelConfigurations = configurations;
            // InitChannelGroups reuses existing group view models by name, so a group that
            // survives keeps its instance and the saved reference can be reassigned; the setters
            // only notify when the reference really changes.
            InitChannelGroups(configurations);

            // Recreate the primary and secondary group => the VMs will be replaced
            PrimaryGroup = PrimaryChannelGroups.Any(g => g.Name == tempPrimaryGroup?.Name)
                ? tempPrimaryGroup
                : PrimaryChannelGroups.FirstOrDefault();
            // Falls back to the empty group when the old secondary's name no longer exists, for
            // example when group "B" has no visible configuration left.
            SecondaryGroup = PrimaryChannelGroups.Any(g => g.Name == tempSecondaryGroup?.Name)
                ? tempSecondaryGroup
                : emptyGroup;
        }

        #endregion

        #region Receive messages

        // Currently we only handle DiagramColorsUpdated here, so hardcoding this in the if statement is fine
        public void Receive(ValueChangedMessage<string> message)
        {
            // Any other string value is ignored. The index itself is unchanged, but raising its
            // change lets bound views refresh, and the 3D color is resent from the updated
            // palette.
            if (message.Value == Constants.DiagramColorsUpdated)
            {
                OnPropertyChanged("Trace3DColorIndex");
                Notify3DVisualizationChanged();
            }
        }

        #endregion

        #region Private Member Functions

        private void NotifyRobotConfigurationChanged()
        {
            // Serializes the whole robot on every call, so each message carries a complete
            // snapshot rather than a delta.
            RobotConfigurationChanged.Send(Messenger, Id, Serialize());
        }

        private AxisSettings GetAxisSettings(ChannelGroupViewModel channelGroup)
        {
            // Null covers both an unset group and the placeholder, and tells receivers there is no
            // axis for that side.
            if (channelGroup == null || ReferenceEquals(channelGroup, emptyGroup))
            {
                return null;
            }

            return new AxisSettings(channelGroup.GetUnit(), channelGroup.LocalizedName);
        }

        // Sets all component names that match the old value to the new one
        private void CheckComponentNames(string oldValue, string newValue)
        {
            foreach (var group in PrimaryChannelGroups)
            {
                foreach (var channel in group.Channels)
                {
                    if (channel.ComponentName == oldValue)
                    {
                        channel.ComponentName = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// As an iterator nothing is collected until the sequence is enumerated, so the result
        /// reflects group state at that moment; primary channels come first, then secondary ones.
        /// </summary>
        private IEnumerable<Core.Model.Channel> CollectChannels(IEnumerable<ChannelConfiguration> channelConfigurations)
        {
            // Collect channels for primary axis
            if (PrimaryGroup != null)
            {
                foreach (var channel in PrimaryGroup.CollectChannels(
                    channelConfigurations,
                    YAxisKind.Primary))
                {
                    yield return channel;
                }
            }

            // Collect channels for secondary axis
            if (SecondaryGroup != null)
            {
                // SecondaryGroup is normally emptyGroup rather than null, so the placeholder's
                // CollectChannels is still called.
                foreach (var channel in SecondaryGroup.CollectChannels(
                    channelConfigurations,
                    YAxisKind.Secondary))
                {
                    yield return channel;
                }
            }
        }

        #endregion

        #region Serialization

        private Robot Serialize()
        {
            // Groups are stored by name so ApplySerializedConfiguration can match them again; with
            // no secondary chosen, the empty group's name is saved.
            return new Robot()
            {
                IsTrace3DEnabled = IsTrace3DEnabled,
                Trace3DColorIndex = Trace3DColorIndex,
                Is3DSyncEnabled = Is3DSyncEnabled,
                PrimaryGroupName = PrimaryGroup?.Name,
                SecondaryGroupName = SecondaryGroup?.Name,
                ChannelGroups = PrimaryChannelGroups
                    .Select(g => g.Serialize())
                    .ToList(),
                Channels = PrimaryChannelGroups
                    .SelectMany(g => g.Channels.Select(Serialize))
                    .ToList()
            };
        }

        private Core.Model.Serialization.Channel Serialize(ChannelViewModel channel)
        {
            // Holds the per-channel display settings that ApplySerializedConfiguration hands back
            // to matching channel view models.
            return new Core.Model.Serialization.Channel
            {
                ChannelName = channel.ChannelName,
                ChannelGroupName = channel.ChannelGroupName,
                ComponentName = channel.ComponentName,
                IsVisible = channel.IsVisible,
                LineColorIndex = channel.LineColorIndex,
                LineThickness = channel.LineThickness
            };
        }

        #endregion

        #region private ChannelGroup setup functions

        private void InitChannelGroups(ChannelConfiguration[] configurations)
        {
            // Prunes channels missing from the new configurations out of the existing groups
            // before those groups are reused.
            RemoveUnusedChannels(configurations);

            // Old groups are kept in tempGroups so GetChannelGroupViewModel can reuse an instance
            // by name; clearing and refilling the collection raises collection-change
            // notifications.
            var tempGroups = PrimaryChannelGroups.ToList();
            PrimaryChannelGroups.Clear();

            // Hidden configurations get no channel view model and create no group, so a group
            // whose configurations are all hidden drops out of the list.
            foreach (var configuration in configurations.Where(c => !c.IsHidden))
            {
                var channelGroup = GetChannelGroupViewModel(configuration, tempGroups);
                channelGroup.AddChannelViewModel(configuration);

                // Groups are added once each, in the order of their first visible configuration.
                if (!PrimaryChannelGroups.Contains(channelGroup))
                {
                    PrimaryChannelGroups.Add(channelGroup);
                }
            }
        }

        private void RemoveUnusedChannels(ChannelConfiguration[] configurations)
        {     
            foreach (var group in PrimaryChannelGroups)
            {
                group.RemoveUnusedChannels(configurations);
            }
        }

        private ChannelGroupViewModel GetChannelGroupViewModel(
            ChannelConfiguration configuration,
            List<ChannelGroupViewModel> channelGroups)
        {
            // Do we already have a VM for the group this channel belongs to?
            // => if so, get it
            var viewModel = channelGroups.FirstOrDefault(group => group.Name == configuration.ChannelGroupName);
            if (viewModel != null)
            {
                return viewModel;
            }

            // Create a new VM
            var channelGroup = new ChannelGroupViewModel(Messenger, configuration.ChannelGroupName);
            // Added to the working list so later configurations with the same group name find this
            // instance instead of creating another.
            channelGroups.Add(channelGroup);

            return channelGroup;
        }

        #endregion
    }
}
