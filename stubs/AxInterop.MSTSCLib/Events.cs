// Stand-in for the remote desktop client ActiveX control (Windows ActiveX, not available here): only the members this code calls.
namespace AxMSTSCLib
{
    public delegate void IMsTscAxEvents_OnDisconnectedEventHandler(object sender, IMsTscAxEvents_OnDisconnectedEvent e);

    public delegate void IMsTscAxEvents_OnFatalErrorEventHandler(object sender, IMsTscAxEvents_OnFatalErrorEvent e);

    public delegate void IMsTscAxEvents_OnChannelReceivedDataEventHandler(object sender, IMsTscAxEvents_OnChannelReceivedDataEvent e);

    public class IMsTscAxEvents_OnDisconnectedEvent
    {
        public int discReason;

        public IMsTscAxEvents_OnDisconnectedEvent(int discReason)
        {
            this.discReason = discReason;
        }
    }

    public class IMsTscAxEvents_OnFatalErrorEvent
    {
        public int errorCode;

        public IMsTscAxEvents_OnFatalErrorEvent(int errorCode)
        {
            this.errorCode = errorCode;
        }
    }

    public class IMsTscAxEvents_OnChannelReceivedDataEvent
    {
        public string chanName;

        public string data;

        public IMsTscAxEvents_OnChannelReceivedDataEvent(string chanName, string data)
        {
            this.chanName = chanName;
            this.data = data;
        }
    }
}
