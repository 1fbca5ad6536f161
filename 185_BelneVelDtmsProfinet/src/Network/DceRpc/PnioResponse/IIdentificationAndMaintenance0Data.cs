/*
 * Read-only I&M0 identification fields: software and hardware revisions, order and serial numbers,
 * vendor and profile IDs, a version string, the IMSupported ushort and an IM0Supported flag.
 */
using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio;
using System;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.PnioResponse
{
    public interface IIdentificationAndMaintenance0Data
    {
        string SoftwareRevision { get; }
        SoftwareRevisionType SoftwareRevisionType { get; }
        string HardwareRevision { get; }
        string OrderNumber { get; }
        string SerialNumber { get; }
        ushort VendorId { get; }
        string Version { get; }
        ushort ProfileId { get; }
        ushort ProfileSpecificType { get; }
        ushort IMSupported { get; }
        bool IM0Supported { get; }
    }
}
