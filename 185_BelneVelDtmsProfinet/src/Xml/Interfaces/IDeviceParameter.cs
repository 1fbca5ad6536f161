/*
 * Declares the device's vendor and device ids, instance number, station name, and its IP, mask and
 * gateway as IPAddress values, with a DynamicIP flag.
 */
namespace BelneVel.Dtms.Profinet.Xml.Interfaces
{
    using System.Net;
    using BelneVel.Dtms.Common;

    /// <summary>
    /// Represents the deviceparameter part of the IppnIO1 parameter set.
    /// </summary>
    public interface IDeviceParameter : IXmlWritable
    {
        #region Properties

        ushort DeviceId { get; set; }

        ushort DeviceInstance { get; set; }

        bool DynamicIP { get; set; }

        IPAddress Gateway { get; set; }

        IPAddress IP { get; set; }

        IPAddress Mask { get; set; }

        string StationName { get; set; }

        ushort VendorId { get; set; }

        #endregion
    }
}
