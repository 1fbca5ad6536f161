// Stand-in for the remote desktop client ActiveX control (Windows ActiveX, not available here): only the members this code calls.
using System;
using System.Windows.Forms;
using MSTSCLib;

namespace AxMSTSCLib
{
    /// <summary>
    /// The remote desktop client control. It connects to nothing: <see cref="Connect"/> reports
    /// a disconnection at once (no remote desktop host can be reached here).
    /// </summary>
    public class AxMsRdpClientNotSafeForScripting : Control
    {
        private readonly MsRdpClientOcx ocx = new MsRdpClientOcx();

        public event EventHandler OnConnected;

        public event EventHandler OnLoginComplete;

        public event IMsTscAxEvents_OnDisconnectedEventHandler OnDisconnected;

        public event IMsTscAxEvents_OnFatalErrorEventHandler OnFatalError;

        public event IMsTscAxEvents_OnChannelReceivedDataEventHandler OnChannelReceivedData;

        public string Server { get; set; }

        public string UserName { get; set; }

        public int StartConnected { get; set; }

        /// <summary>
        /// Always 0 (not connected), since <see cref="Connect"/> reaches no host.
        /// </summary>
        public short Connected => 0;

        public int ColorDepth { get; set; }

        public int DesktopWidth { get; set; }

        public int DesktopHeight { get; set; }

        public IMsRdpClientAdvancedSettings AdvancedSettings2 => this.ocx;

        public object GetOcx() => this.ocx;

        public void CreateVirtualChannels(string channelNames)
        {
        }

        public void SendOnVirtualChannel(string chanName, string chanData)
        {
        }

        public void Connect()
        {
            // Reason 516: the socket connection failed (no host answers here).
            this.OnDisconnected?.Invoke(this, new IMsTscAxEvents_OnDisconnectedEvent(516));
        }

        public void Disconnect()
        {
            this.OnDisconnected?.Invoke(this, new IMsTscAxEvents_OnDisconnectedEvent(1));
        }

        public void Scale(float factor)
        {
            base.Scale(new System.Drawing.SizeF(factor, factor));
        }
    }
}
