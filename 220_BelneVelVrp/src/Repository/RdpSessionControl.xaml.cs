using AxMSTSCLib;
using BelneVel.Common.Tracing;
using BelneVel.Vrp.Base;
using BelneVel.Vrp.VirtualChannel;
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;

namespace BelneVel.Vrp.Repository
{
    public partial class RdpSessionControl : SessionControlBase
    {
        private readonly RdpSessionView view;
        private readonly DeviceEntry device;
        private readonly AxMsRdpClientNotSafeForScripting rdpClient;
        private readonly UsbDeviceComparer usbComparer;
        private ConnectionState state;
        private System.Windows.Threading.DispatcherTimer connectionTimer;

        internal RdpSessionControl(RdpSessionView view, DeviceEntry device)
        {
            this.view = view ?? throw new ArgumentNullException(nameof(view));
            this.device = device ?? throw new ArgumentNullException(nameof(device));

            InitializeComponent();

            rdpClient = new AxMsRdpClientNotSafeForScripting();
            host.Child = rdpClient;

            rdpClient.OnConnected += OnClientConnected;
            rdpClient.OnLoginComplete += OnClientLoginComplete;
            rdpClient.OnDisconnected += OnClientDisconnected;
            rdpClient.OnFatalError += OnClientFatalError;
            rdpClient.OnChannelReceivedData += OnChannelReceivedData;

            usbComparer = new UsbDeviceComparer();
        }

        public DeviceEntry Device
        {
            get => device;
        }

        #region SessionControlBase members

        public void BeginConnect()
        {
            state = ConnectionState.WaitToConnect;

            Dispatcher?.BeginInvoke(
                new Action(ConnectDelayed),
                System.Windows.Threading.DispatcherPriority.ApplicationIdle);
        }

        public void Disconnect()
        {
            try
            {
                Trace.WriteLine(TraceEventType.Information,
                    $"RdpSessionControl : Disconnect");
                if (state != ConnectionState.Disconnected)
                {
                    Trace.WriteLine(TraceEventType.Start,
                        "RdpSessionControl: Starting Disconnect() in state \"{0}\" for device \"{1}\" ...",
                        state, device);
                    if (state != ConnectionState.WaitToConnect)
                    {
                        DisconnectAllLocalUsbDevices();

                        rdpClient?.Disconnect();

                        var timeout = DateTime.Now + TimeSpan.FromSeconds(2);
                        do
                        {
                            // Allow Rdp events to run
                            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(
                                System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                                new Action(() => { }));
                            TimeSpan remaining = timeout - DateTime.Now;
                            int waitTime = Math.Min(10, (int)remaining.TotalMilliseconds);
                            if (waitTime > 0)
                                System.Threading.Thread.Sleep(waitTime);
                        } while (state != ConnectionState.Disconnected && DateTime.Now < timeout);

                        if (state != ConnectionState.Disconnected)
                        {
                            Trace.WriteLine(TraceEventType.Warning,
                                "RdpSessionControl: Timeout reached waiting for RDP \"Disconnecting\" event!");
                            InternalDisconnect(RdpDisconnectionReason.LocalNotError);
                        }
                    }
                    else
                    {
                        InternalDisconnect(RdpDisconnectionReason.LocalNotError);
                    }
                    Trace.WriteLine(TraceEventType.Stop,
                        "RdpSessionControl: Disconnect() completed for device \"{0}\".",
                        device);
                }
            }
            catch (COMException)
            {
                // ignore
            }
        }

        public void SendVCMessage(VirtualChannelMessage message)
        {
            rdpClient.SendOnVirtualChannel(message.ChannelName, message.ChannelData);
        }

        public void OnWndProc(WndProcEventArgs e)
        {
            if (!(rdpClient.GetOcx() is MSTSCLib.IMsRdpClientNonScriptable4 nonScriptable))
                return;

            nonScriptable.DriveCollection.RescanDrives(true);
            nonScriptable.NotifyRedirectDeviceChange((uint)(int)e.WParam, (int)e.LParam);
        }

        #endregion SessionControlBase members

        #region UI event handlers
        protected override void OnSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            base.OnSizeChanged(sender, e);
            ResizeRdpClientControl();
        }

        private void OnIsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                // set keyboard focus to rdp client control
                Dispatcher?.BeginInvoke(new Action(() =>
                {
                    host.Focus();
                    rdpClient.Focus();
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
            }
        }
        #endregion UI event handlers

        #region RDP event handling

        private void OnClientConnected(object sender, EventArgs e)
        {
            if (state != ConnectionState.ConnectionPending)
                return;

            Trace.WriteLine(TraceEventType.Verbose,
                "RDP login started for device \"{0}\"", device);

            state = ConnectionState.LoginPending;
        }

        private void OnClientLoginComplete(object sender, System.EventArgs e)
        {
            if (state != ConnectionState.LoginPending)
                return;

            var delay = Configuration.ShowConnectionDelay;
            Trace.WriteLine(TraceEventType.Verbose,
                "RDP login complete for device \"{0}\", delaying for {1} [ms]...",
                device, delay.TotalMilliseconds);

            state = ConnectionState.DelayPending;

            if (connectionTimer != null)
            {
                connectionTimer.Stop();
                connectionTimer.Interval = delay;
                connectionTimer.Start();
            }
            ConnectAllLocalUsbDevices();
        }

        private void OnClientFatalError(object sender, IMsTscAxEvents_OnFatalErrorEvent e)
        {
            Trace.WriteLine(TraceEventType.Warning,
                    "RDP fatal error {0} for device \"{1}\"", e.errorCode, device);

            InternalDisconnect(RdpDisconnectionReason.InternalError);
        }

        private void OnClientDisconnected(object sender, IMsTscAxEvents_OnDisconnectedEvent e)
        {
            InternalDisconnect((RdpDisconnectionReason)e.discReason);
        }

        private void OnConnectionTimer(object sender, EventArgs e)
        {
            if (connectionTimer == null)
                return;

            CancelConnectionTimer();
            Trace.WriteLine(TraceEventType.Information,
                $"OnConnectionTimer - After CancelConnectionTimer");

            switch (state)
            {
                case ConnectionState.ConnectionPending:
                    InternalDisconnect(RdpDisconnectionReason.ConnectionTimedOut);
                    break;

                case ConnectionState.LoginPending:
                    InternalDisconnect(RdpDisconnectionReason.InvalidSecurityData);
                    break;

                case ConnectionState.DelayPending:
                    if (state == ConnectionState.DelayPending)
                    {
                        Trace.WriteLine(TraceEventType.Verbose,
                            "RDP connection complete device \"{0}\"", device);

                        state = ConnectionState.Complete;

                        view.OnControlConnected(this);
                    }
                    break;
            }
        }

        private void OnChannelReceivedData(object sender, IMsTscAxEvents_OnChannelReceivedDataEvent e)
        {
            if (e.chanName != "TSCS")
                return;

            var channelMessage = GetChannelMessage(e.data);
            if (channelMessage == null || string.IsNullOrEmpty(channelMessage.ChannelData))
                return;

            if (channelMessage.ChannelData == "get_usb_state")
            {
                ConnectAllLocalUsbDevices();
                return;
            }

            device?.ProcessMessageData(channelMessage);
        }
        #endregion RDP event handling

        #region RDP voodoo

        /// <summary>
        /// Initiate connection to remote pendant.
        /// </summary>
        private void ConnectDelayed()
        {
            if (state != ConnectionState.WaitToConnect)
            {
                return;
            }

            state = ConnectionState.ConnectionPending;

            rdpClient.Server = device.BaseAddress.ToString();

            rdpClient.AdvancedSettings2.ContainerHandledFullScreen = 1;

            rdpClient.AdvancedSettings2.SmartSizing = true;
            rdpClient.AdvancedSettings2.PinConnectionBar = false;
            rdpClient.AdvancedSettings2.DisplayConnectionBar = false;
            rdpClient.StartConnected = 1;
            rdpClient.ColorDepth = 32;

            device.QueryCredentials();

            rdpClient.UserName = device.RdpUserName;
            rdpClient.AdvancedSettings2.ClearTextPassword = device.DecryptRpdPassword();

            rdpClient.AdvancedSettings2.RedirectDrives = true;
            if (rdpClient.GetOcx() is MSTSCLib.IMsRdpClientNonScriptable4 nonScriptable)
            {
                nonScriptable.RedirectDynamicDevices = true;
                nonScriptable.RedirectDynamicDrives = true;
            }

            rdpClient.DesktopWidth = DesktopSize;
            rdpClient.DesktopHeight = DesktopSize;

            var pixelsPerDiu = GetPixelsPerDiu();
            if (pixelsPerDiu > 1 && UseLegacyScalingMode)
            {
                rdpClient.DesktopWidth = (int)(DesktopSize * pixelsPerDiu);
                rdpClient.DesktopHeight = (int)(DesktopSize * pixelsPerDiu);

                rdpClient.Scale((float)pixelsPerDiu);
            }

            rdpClient.CreateVirtualChannels("TSCS");

            rdpClient.Connect();
            ResizeRdpClientControl();

            connectionTimer
                = new System.Windows.Threading.DispatcherTimer(
                    System.Windows.Threading.DispatcherPriority.ApplicationIdle);
            connectionTimer.Tick += OnConnectionTimer;
            if (!device.GetOtherVrpWasConnected())
            {
                connectionTimer.Interval = Configuration.ConnectionTimeout;
            }
            else
            {
                connectionTimer.Interval = Configuration.ConnectionTimeout_timesTen;  // avoid 'Timeout' display
            }
            connectionTimer.Start();

            Trace.WriteLine(TraceEventType.Verbose,
                "RDP connection started for device \"{0}\"", device);
        }

        private void InternalDisconnect(RdpDisconnectionReason reason)
        {
            Trace.WriteLine(TraceEventType.Information,
                "RdpSessionControl : InternalDisconnect [{0}]", reason);
            CancelConnectionTimer();
            if (state == ConnectionState.Disconnected)
                return;

            Trace.WriteLine(TraceEventType.Verbose,
                "RDP disconnected in state \"{0}\" for device \"{1}\", reason={2}",
                state, device, reason);
            state = ConnectionState.Disconnected;

            view.OnControlDisconnected(this, reason);
        }

        private void CancelConnectionTimer()
        {
            Trace.WriteLine(TraceEventType.Information,
                $"RdpSessionControl : CancelConnectionTimer");
            if (connectionTimer == null)
                return;

            connectionTimer.Stop();
            connectionTimer.Tick -= OnConnectionTimer;
            connectionTimer = null;
        }

        private DeviceRepositoryConfiguration Configuration
            => device.Owner.Configuration;

        private BelneVel.Common.Tracing.PrettyTraceSource Trace
            => view.Trace;

        // Disconnect all local usb devices (device transient usb devices)
        private void DisconnectAllLocalUsbDevices()
        {
            if (Device == null || !Device.ConnectedUsbDevices.Any())
                return;

            Trace.WriteLine(TraceEventType.Information,
                "RdpSessionControl: Disconnecting all local usb devices");
            for (int i = Device.ConnectedUsbDevices.Count - 1; i >= 0; i--)
            {
                Device.DisconnectUsbDevice(Device.ConnectedUsbDevices[i], this);
            }
            Device.ConnectedUsbDevices.Clear();
        }

        private void ConnectAllLocalUsbDevices()
        {
            Trace.WriteLine(TraceEventType.Information,
                "RdpSessionControl: Connecting all local usb devices");
            if (!(view.ConnectedViewModel is DeviceRepositoryViewModel deviceRepositoryViewModel))
                return;
            foreach (var usbDevice in deviceRepositoryViewModel.UsbChangeNotifier.ActiveUsbDevices)
            {
                Device?.ConnectUsbDevice(usbDevice, this);
            }
        }

        private VirtualChannelMessage GetChannelMessage(string data)
        {
            var byteArray = System.Text.Encoding.Unicode.GetBytes(data);
            var formattedText = System.Text.Encoding.Unicode.GetString(byteArray);
            return new VirtualChannelMessage(formattedText);
        }

        /// <summary>
        /// Updates the size of the RDP client control.
        /// </summary>
        private void ResizeRdpClientControl()
        {
            // explicit resize need if we call rdpClient.Scale
            var pixelsPerDiu = GetPixelsPerDiu();
            var controlSize = ControlSize;
            if (pixelsPerDiu > 1 && UseLegacyScalingMode)
            {
                controlSize = (int)(controlSize * pixelsPerDiu);
            }
            // SmartSizing and explicit height/width setting required to adapt aspect ratio after Scale
            rdpClient.Width = rdpClient.Height = controlSize;
        }

        private bool UseLegacyScalingMode
        {
            get
            {
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                    return true;
                return Environment.OSVersion.Version.Major < 10;
            }
        }

        #endregion RDP voodoo

        private enum ConnectionState
        {
            Disconnected = 0,
            WaitToConnect = 1,
            ConnectionPending = 2,
            LoginPending = 3,
            DelayPending = 4,
            Complete = 5,
        }
    }
}
