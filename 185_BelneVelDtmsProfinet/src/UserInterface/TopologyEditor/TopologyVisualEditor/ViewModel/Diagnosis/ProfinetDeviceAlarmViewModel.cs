/*
 * Wraps one topology alarm of a device for display. It copies the alarm's severity, slot and
 * subslot, and shows the alarm's text as NetworkError.
 */
using JetBrains.Annotations;
using BelneVel.Dtms.Base.Enums;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis;

public class ProfinetDeviceAlarmViewModel : DeviceAlarmViewModel
{
  private readonly string _networkError;

  public ProfinetDeviceAlarmViewModel(
    IDeviceViewModel<IDevicePortViewModel> deviceViewModel,
    IProfinetTopologyAlarm? alarm)
    : base(deviceViewModel)
  {
    // A null alarm gives the text "Unknown alarm" and leaves Severity, Slot and SubSlot at their
    // defaults: the enum's zero value and 0.
    _networkError = alarm == null ? "Unknown alarm" : alarm.ToString();

    if (alarm != null)
    {
      Severity = alarm.Severity;
      Slot = alarm.Slot;
      SubSlot = alarm.SubSlot;
    }
  }

  public ushort SubSlot { get; }

  public string NetworkError
  {
    // The attribute marks the getter as used implicitly, so code analysis does not report it as
    // unused.
    [UsedImplicitly]
    get => _networkError;
  }

  public AlarmSeverity Severity { get; }
  public ushort Slot { get; }
}
