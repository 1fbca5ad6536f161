/*
 * Lists the available network adapters read-only, together with the driver's name, its installed
 * version and the minimum version needed.
 */
using System;
using System.Collections.ObjectModel;

namespace BelneVel.Dtms.Base.Ethernet
{
    public interface INetworkAdapterFactory
    {
        ReadOnlyCollection<INetworkAdapter> Adapters { get; }
        string DriverName { get; }
        Version MinimumDriverVersion { get; }
        Version DriverVersion { get; }
    }
}
