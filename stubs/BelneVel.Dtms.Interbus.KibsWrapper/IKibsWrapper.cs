// Stand-in for the Interbus board access library (vendor driver for the remote bus master, not available here): only the members this code calls.
using System.Collections.Generic;
using System.Net;

namespace BelneVel.Dtms.Interbus.KibsWrapper
{
    public interface IKibsWrapper
    {
        bool IsConnected { get; }

        void Open(IPAddress remoteIp);

        void Close();

        IEnumerable<Device> GetDevices();
    }
}
