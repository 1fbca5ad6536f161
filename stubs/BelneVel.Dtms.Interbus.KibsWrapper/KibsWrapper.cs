// Stand-in for the Interbus board access library (vendor driver for the remote bus master, not available here): only the members this code calls.
using System.Collections.Generic;
using System.Net;

namespace BelneVel.Dtms.Interbus.KibsWrapper
{
    /// <summary>No bus master can be reached here: opening leaves the wrapper disconnected and a scan finds no devices.</summary>
    public class KibsWrapper : IKibsWrapper
    {
        public bool IsConnected { get; private set; }

        public void Open(IPAddress remoteIp)
        {
            this.IsConnected = false;
        }

        public void Close()
        {
            this.IsConnected = false;
        }

        public IEnumerable<Device> GetDevices()
        {
            return new Device[0];
        }
    }
}
