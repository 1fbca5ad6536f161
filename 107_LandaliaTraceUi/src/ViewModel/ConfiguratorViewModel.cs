/*
 * Keeps the UI's list of simulated robots in step with messages from the messenger, and tracks
 * which robot is selected. Messages that add, remove, select, re-record or rename a robot go
 * through Helpers.ProcessOnUiThread and are applied to SimulatedRobots. Channel, group and color
 * change messages are forwarded to the selected robot as visualization change notices. The
 * selection is stored as an id and looked up on each read, so SelectedRobot becomes null once that
 * robot leaves the list. The first robot added is selected, and removing the selected robot moves
 * the selection to another robot or clears it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Landalia.Trace.Core;
using Landalia.Trace.Core.Message;
using Landalia.Trace.Core.Model;
using Landalia.Trace.Core.Model.Serialization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace Landalia.Trace.Ui.ViewModel;

public class ConfiguratorViewModel : ObservableRecipient,
                                     IRecipient<SimulatedRobotAdded>,
                                     IRecipient<SimulatedRobotRemoved>,
                                     IRecipient<SimulatedRobotSelected>,
                                     IRecipient<StartRecording>,
                                     IRecipient<ControllerRenamed>,
                                     IRecipient<PropertyChangedMessage<ChannelViewModel>>,
                                     IRecipient<PropertyChangedMessage<ChannelGroupViewModel>>,
                                     IRecipient<ValueChangedMessage<string>> {
    public ObservableCollection<SimulatedRobotViewModel> SimulatedRobots { get; } = new();

    /// <summary>
    /// Null means no robot is selected; because only the id is kept, SelectedRobot always reads
    /// from the current collection.
    /// </summary>
    private Guid? selectedRobotId;
    public SimulatedRobotViewModel SelectedRobot {
        get => FindRobot(selectedRobotId);
        set {
            // Setting the robot that is already selected, or setting null when nothing is
            // selected, does nothing, so a binding writing back the same value raises no extra
            // notifications.
            if (value is { Id: var vmId } && vmId != selectedRobotId) {
                SelectSimulatedRobot(value);
            } else if (value is null && selectedRobotId is not null) {
                UnselectSimulatedRobot();
            }
        }
    }

    public ConfiguratorViewModel() : this(new WeakReferenceMessenger()) { }

    public ConfiguratorViewModel(IMessenger messenger) : base(messenger) {
        // Activating registers every IRecipient interface above with the messenger; without it no
        // handler below would be called.
        IsActive = true;
    }

    /// <summary>
    /// Handlers that change SimulatedRobots or robot properties go through
    /// Helpers.ProcessOnUiThread, while the notification-only handlers further down call straight
    /// through.
    /// </summary>
    public void Receive(SimulatedRobotAdded message) => Helpers.ProcessOnUiThread(() => {
        AddSimulatedRobot(message.RobotId, message.RobotName, message.ControllerName, message.Channels, message.SerializedConfiguration);
    });

    public void Receive(SimulatedRobotRemoved message) => Helpers.ProcessOnUiThread(() => {
        RemoveSimulatedRobot(message.Id);
    });

    public void Receive(SimulatedRobotSelected message) => Helpers.ProcessOnUiThread(() => {
        SelectSimulatedRobot(message.Id);
    });

    public void Receive(StartRecording message) => Helpers.ProcessOnUiThread(() => {
        ResetRobotGroups(message.RobotId, message.RobotName, message.ControllerName, message.ChannelConfigurations);
    });

    public void Receive(ControllerRenamed message) => Helpers.ProcessOnUiThread(() => {
        ControllerRenamed(message.RobotId, message.ControllerName);
    });
    /// <summary>
    /// A change to any channel alters which subset is drawn, whereas a change to a channel group
    /// alters the diagram range.
    /// </summary>
    public void Receive(PropertyChangedMessage<ChannelViewModel> message) {
        NotifyVisualizationChanged(ConfigChangeType.DiagramSubsetConfigChanged);
    }

    public void Receive(PropertyChangedMessage<ChannelGroupViewModel> message) {
        NotifyVisualizationChanged(ConfigChangeType.DiagramRangeConfigChanged);
    }

    public void Receive(ValueChangedMessage<string> message) {
        // Only the DiagramColorsUpdated value is acted on, and any other string message is
        // ignored.
        if (message.Value == Constants.DiagramColorsUpdated) {
            NotifyVisualizationChanged(ConfigChangeType.DiagramSubsetConfigChanged);
        }
    }

    private void AddSimulatedRobot(Guid id, string robotName, string controllerName, ChannelConfiguration[] channels, Robot? serializedConfiguration) {
        var vm = new SimulatedRobotViewModel(Messenger, channels) {
            Id = id,
            RobotName = robotName,
            ControllerName = controllerName,
            IsTrace3DEnabled = true
        };
        // A saved configuration is applied before the robot joins the list, so it is never listed
        // unconfigured.
        if (serializedConfiguration is { } robot) {
            vm.ApplySerializedConfiguration(robot);
        }

        SimulatedRobots.Add(vm);
        // Only the first robot added while nothing is selected becomes selected, and later
        // additions leave the selection alone.
        if (selectedRobotId is null) {
            SelectedRobot = vm;
        }
    }

    private void RemoveSimulatedRobot(Guid id) {
        // The selection moves before removal, and FirstOrDefault skips the removed id: with robots
        // A and B and A selected, removing A selects B, while removing a lone A yields null and
        // clears the selection.
        if (selectedRobotId == id) {
            SelectedRobot = SimulatedRobots.FirstOrDefault(vm => vm.Id != id);
        }

        var vm = FindRobot(id);
        if (vm is not null) {
            SimulatedRobots.Remove(vm);
        }
    }

    /// <summary>
    /// Unknown robot ids are ignored here and in ControllerRenamed.
    /// </summary>
    private void ResetRobotGroups(Guid robotId, string robotName, string controllerName, ChannelConfiguration[] configurations) {
        var vm = FindRobot(robotId);
        if (vm is not null) {
            vm.RobotName = robotName;
            vm.ControllerName = controllerName;
            vm.ReInitChannelGroups(configurations);
        }
    }

    private void ControllerRenamed(Guid robotId, string controllerName) {
        var vm = FindRobot(robotId);
        if (vm is not null) {
            vm.ControllerName = controllerName;
        }
    }

    private void SelectSimulatedRobot(Guid id) {
        // An id that is already selected, or that matches no robot, changes nothing.
        if (selectedRobotId != id) {
            var vm = FindRobot(id);
            if (vm is not null) {
                SelectSimulatedRobot(vm);
            }
        }
    }

    private void SelectSimulatedRobot(SimulatedRobotViewModel vm) {
        // After the id changes, the group and SelectedRobot bindings are refreshed, and the new
        // robot gets a full re-init plus 3D visualization and sync updates.
        selectedRobotId = vm.Id;
        OnPropertyChanged("PrimaryGroup");
        OnPropertyChanged("SecondaryGroup");
        OnPropertyChanged("SecondaryChannelGroups");
        OnPropertyChanged(nameof(SelectedRobot));
        NotifyVisualizationChanged(ConfigChangeType.FullReInit);
        vm.Notify3DVisualizationChanged();
        vm.Notify3DSyncChanged();
    }

    private void UnselectSimulatedRobot() {
        // Because the id is cleared first, SelectedRobot is null below, so the FullReInit notice
        // reaches no robot.
        selectedRobotId = null;
        OnPropertyChanged(nameof(SelectedRobot));
        NotifyVisualizationChanged(ConfigChangeType.FullReInit);
    }

    private SimulatedRobotViewModel? FindRobot(Guid? robotId) {
        // A null id returns null without scanning the list.
        if (robotId is not { } id) {
            return null;
        }

        return SimulatedRobots.FirstOrDefault(r => r.Id == id);
    }

    private void NotifyVisualizationChanged(ConfigChangeType configChangeType) {
        // Only the selected robot is notified, and the call is skipped when none is selected.
        SelectedRobot?.NotifyVisualizationChanged(configChangeType);
    }
}
