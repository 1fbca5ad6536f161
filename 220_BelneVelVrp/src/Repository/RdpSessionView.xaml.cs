/*
 * Hosts one RdpSessionControl per repository device inside a WPF panel, driven by events from the
 * device repository. Repository requests create, disconnect and show sessions, and the controls
 * call back through OnControlConnected and OnControlDisconnected, which report the outcome to the
 * device. USB arrivals, USB removals and window messages are forwarded only to sessions whose
 * device is connected. Handlers are attached in OnConnected and detached in OnDisconnecting, after
 * every open session has been closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

using BelneVel.Common.Attributes;
using BelneVel.Common.ViewModel;
using BelneVel.Common.Tracing;
using BelneVel.Common.UsbHelper;
using BelneVel.Vrp.Base;
using UsbDeviceChangeType = BelneVel.Vrp.Base.UsbDeviceChangeEventArgs.DeviceChangeType;

namespace BelneVel.Vrp.Repository
{
  [ViewModelType(typeof(DeviceRepositoryViewModel))]
  public partial class RdpSessionView : WPFViewBase
  {
    private readonly PrettyTraceSource trace = TraceSourceFactory.GetSource("RdpSessionView");
    /// <summary>
    /// Maps each device to its session control, with at most one entry per device. CloseSession
    /// removes the entry, so a device missing here has no open session.
    /// </summary>
    private readonly Dictionary<DeviceEntry, RdpSessionControl> sessions = new Dictionary<DeviceEntry, RdpSessionControl>();
    private readonly UsbDeviceComparer usbDeviceComparer;
    /// <summary>
    /// The one control currently shown. OnRdpActivate hides it before showing another, or sets it
    /// to null.
    /// </summary>
    private RdpSessionControl activeControl;

    public RdpSessionView()
    {
      InitializeComponent();
      this.usbDeviceComparer = new UsbDeviceComparer();
    }

    protected override void OnConnected(string viewSystemName, object connectionArgument)
    {
      base.OnConnected(viewSystemName, connectionArgument);

      DeviceRepository rep = ViewModel.Repository;
      rep.DeviceConnectionStateChanged += OnDeviceConnectionStateChanged;
      rep.RdpConnectionRequested += OnRdpConnectionRequested;
      rep.RdpDisconnectionRequested += OnRdpDisconnectionRequested;
      rep.RdpActivate += OnRdpActivate;
      ViewModel.Repository.RepositoryDisposing += OnRepositoryDisposing;

      // USB and window-message forwarding is optional: without a USB notifier neither handler is
      // attached, and OnDisconnecting makes the same check before detaching.
      if (ViewModel.UsbChangeNotifier == null)
        return;
      ViewModel.UsbChangeNotifier.UsbDeviceChanged += OnUsbDeviceChanged;
      ViewModel.WndProcNotifier.WndProc += OnWndProc;
    }

    protected override void OnDisconnecting()
    {
      // Copied with ToArray because CloseSession removes entries from the dictionary while this
      // loop runs.
      foreach (var session in sessions.Values.ToArray())
        CloseSession(session, RdpDisconnectionReason.LocalNotError);

      DeviceRepository rep = ViewModel.Repository;
      rep.DeviceConnectionStateChanged -= OnDeviceConnectionStateChanged;
      rep.RdpConnectionRequested -= OnRdpConnectionRequested;
      rep.RdpDisconnectionRequested -= OnRdpDisconnectionRequested;
      rep.RdpActivate -= OnRdpActivate;
      ViewModel.Repository.RepositoryDisposing -= OnRepositoryDisposing;

      if (ViewModel.UsbChangeNotifier != null)
      {
        ViewModel.UsbChangeNotifier.UsbDeviceChanged -= OnUsbDeviceChanged;
        ViewModel.WndProcNotifier.WndProc -= OnWndProc;
      }
      base.OnDisconnecting();
    }
    private void OnDeviceConnectionStateChanged(object sender, DeviceEventArgs e)
    {
      this.bkgndControl.UpdateDeviceInfo(e.Device, ViewModelResources);
    }

    private void OnRdpConnectionRequested(object sender, DeviceEventArgs e)
    {
      var control = new RdpSessionControl(this, e.Device);
      // Indexer assignment overwrites an existing entry for the device instead of throwing.
      this.sessions[e.Device] = control;
      this.contentPanel.Children.Add(control);
      control.BeginConnect();
    }

    private void OnRdpDisconnectionRequested(object sender, DeviceEventArgs e)
    {
      if (!this.sessions.ContainsKey(e.Device))
        return;
      this.sessions[e.Device].Disconnect();
    }

    private void OnRdpActivate(object sender, DeviceEventArgs e)
    {
      // Hiding the previous control first keeps at most one session visible. A null device only
      // hides the current one.
      if (this.activeControl != null)
      {
        this.activeControl.Visibility = System.Windows.Visibility.Hidden;
        this.activeControl = null;
      }
      if (e.Device == null)
        return;
      // The device must already have a session here, or the indexer throws KeyNotFoundException.
      this.activeControl = sessions[e.Device];
      this.activeControl.Visibility = System.Windows.Visibility.Visible;
    }

    private void OnUsbDeviceChanged(object sender, UsbDeviceChangeEventArgs e)
    {
      var sessionsToSync = this.sessions.Where(s => s.Key.IsConnected);
      if (sessionsToSync.Any())
      {
        foreach (var sessionPair in sessionsToSync)
        {
          var device = sessionPair.Key;
          var control = sessionPair.Value;

          // Any change type other than Arrival is treated as a removal. The comparer decides
          // device equality, so a device that is already attached is not added twice, and only
          // attached devices are detached.
          if (e.ChangeType == UsbDeviceChangeType.Arrival)
          {
            if (!device.ConnectedUsbDevices.Contains(e.Device, usbDeviceComparer))
              device.ConnectUsbDevice(e.Device, control);
          }
          else
          {
            if (device.ConnectedUsbDevices.Contains(e.Device, usbDeviceComparer))
              device.DisconnectUsbDevice(e.Device, control);
          }
        }
      }
    }

    private void OnWndProc(object sender, WndProcEventArgs e)
    {
      var sessionsToSync = this.sessions.Where(s => s.Key.IsConnected);
      if (!sessionsToSync.Any())
        return;

      foreach (var sessionPair in sessionsToSync)
      {
        var control = sessionPair.Value;
        control.OnWndProc(e);
      }
    }

    private void OnRepositoryDisposing(object sender, EventArgs e)
    {
      // Only sessions of connected devices are closed, with the reason RemoteByUser. ToList takes
      // a snapshot before CloseSession removes entries.
      foreach (var session in this.sessions.Where(s => s.Key.IsConnected).Select(s => s.Value).ToList())
        CloseSession(session, RdpDisconnectionReason.RemoteByUser);
    }

    internal PrettyTraceSource Trace
    {
      get { return this.trace; }
    }

    internal void OnControlConnected(RdpSessionControl control)
    {
      control.Device.RdpConnectionEstablished();
    }

    internal void OnControlDisconnected(RdpSessionControl control, RdpDisconnectionReason reason)
    {
      CloseSession(control, reason);
    }

    private void CloseSession(RdpSessionControl control, RdpDisconnectionReason reason)
    {
      DeviceEntry device = control.Device;
      // A device with no entry returns early, so a second close for the same device does nothing.
      if (!sessions.ContainsKey(device))
        return;

      // The entry is removed before control.Disconnect runs, so any close for this device that
      // happens during the disconnect stops at the check above.
      this.contentPanel.Children.Remove(control);
      this.sessions.Remove(device);
      control.Disconnect();
      device.RdpConnectionLost(RdpConnectionError.Create(reason));
    }

    private DeviceRepositoryViewModel ViewModel
    {
      // The cast assumes the connected view model is a DeviceRepositoryViewModel, which matches
      // the ViewModelType attribute on the class.
      get { return (DeviceRepositoryViewModel)ConnectedViewModel; }
    }
  }
}
