/*
 * Drives the Profinet topology diagram. It adds offline connections once for ports that have an
 * offline partner, and adds or removes online connections as the notifier raises port events. It
 * also rebuilds the alarm list from the online devices. After the first build, the alarm list is
 * rebuilt only when some device's refreshed alarms differ from its earlier snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Connection;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel
{
  public class ProfinetTopologyDiagramViewModel : TopologyDiagramViewModel<ProfinetDeviceAlarmViewModel>
  {
    public ProfinetTopologyDiagramViewModel(IProfinetTopologyEditorViewModel topologyTableEditorViewModel)
        : base(topologyTableEditorViewModel)
    {
      // Online connections are tracked only through these two events. Offline connections come
      // only from InitializeConnections.
      topologyTableEditorViewModel.OnlineConnectionsChangedNotifier.PortsConnected +=
        OnOnlinePortsConnected;
      topologyTableEditorViewModel.OnlineConnectionsChangedNotifier.PortsDisconnected +=
        OnOnlinePortsDisconnected;

      InitializeConnections();
    }

    private void InitializeConnections()
    {
      foreach (IDevicePortViewModel portViewModel in
        TopologyEditorViewModel.DevicesCatalog.AllAvailableDevicePorts.Where(p => p.PartnerPortOffline != null))
      {
        // Skips a port that is already the PortTo end of any existing connection, online or
        // offline.
        if(!deviceConnections.Any(dc => dc.PortTo == portViewModel))
        {
          OfflineConnectionViewModel offlineConnectionViewModel = new OfflineConnectionViewModel(
            portViewModel,
            portViewModel.PartnerPortOffline!);
          deviceConnections.Add(offlineConnectionViewModel);
        }
      }
    }

    protected override void UpdateDeviceAlarmViewModels(bool firstInitialize)
    {
      IDeviceViewModelsCatalog deviceViewModelsCatalog = TopologyEditorViewModel.DevicesCatalog;
      // This runs before the early return below, so it happens on every call.
      ClearAlarmsOnOfflineDevices();
      IList<IDeviceViewModel<IDevicePortViewModel>> onlineDevices = deviceViewModelsCatalog.OnlineDevices;

      if (!firstInitialize)
      {
        bool modelsChange = false;
        foreach (IDeviceViewModel<IDevicePortViewModel> cd in onlineDevices)
        {
          // ToList takes a copy before AlarmsRefresh, so the old alarms can still be compared
          // after the refresh changes Alarms.
          List<ITopologyAlarm> currentAlarms = cd.Alarms.ToList();
          if (cd.AlarmsRefresh())
          {
            ICollection<ITopologyAlarm> alarms = cd.Alarms;

            // SequenceEqual checks order and default equality. A reordered list, or new alarm
            // objects without value equality, therefore counts as a change.
            if (!currentAlarms.SequenceEqual(alarms))
            {
              modelsChange = true;
            }
          }
        }
        // On later calls, the list stays as it is unless some device reported a refresh with a
        // different alarm sequence. The first call always rebuilds it.
        if (!modelsChange) return;
      }

      DeviceAlarmViewModels.Clear();

      foreach (IDeviceViewModel<IDevicePortViewModel> cd in onlineDevices
        .Where(cd => cd.Alarms.Any()))
      {
        foreach (ITopologyAlarm alarm in cd.Alarms)
        {
          // An alarm that is not an IProfinetTopologyAlarm is passed as null and is shown as
          // "Unknown alarm".
          ProfinetDeviceAlarmViewModel deviceAlarmViewModel = new ProfinetDeviceAlarmViewModel(cd, alarm as IProfinetTopologyAlarm);
          DeviceAlarmViewModels.Add(deviceAlarmViewModel);
        }
      }

      if (DeviceAlarmViewModels.Any())
      {
        // The lowest enum value counts as the highest severity: alarms with values 2 and 0 give 0.
        // With no alarms, HighestSeverity keeps its old value, since Min throws on an empty
        // sequence.
        HighestSeverity = DeviceAlarmViewModels.Min(x => x.Severity);
      }

      AlarmHeaderCount = string.Format(Dtms.Base.Resources.BaseWrapperDtmResources.Profinet_Alarm_Header, DeviceAlarmViewModels.Count);

      FirePropertyChanged(nameof(DeviceAlarmViewModels));
    }

    private void OnOnlinePortsConnected(object? sender, PortsConnectionChangedEventArgs eventArgs)
    {
      // Each connect event adds a connection, without the duplicate check that
      // InitializeConnections makes.
      deviceConnections.Add(new OnlineConnectionViewModel(eventArgs.PortFrom, eventArgs.PortTo));
    }

    private void OnOnlinePortsDisconnected(object? sender, PortsConnectionChangedEventArgs eventArgs)
    {
      // Removal is left to the base class's OnPortsDisconnected, typed here to
      // OnlineConnectionViewModel.
      OnPortsDisconnected<OnlineConnectionViewModel>(eventArgs);
    }
  }
}
