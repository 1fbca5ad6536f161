/*
 * Read-only view of a device's detail data, implemented by the master and slave detail classes;
 * members a kind does not fill return empty strings, zero or null.
 */
using System.Collections.Generic;

namespace BelneVel.DiagnosisData.Interfaces {
   public interface IEcDeviceDetail {
      ushort Address { get; }
      string ImageUri { get; }
      string Vendor { get; }
      uint ProductCode { get; }
      string HardwareVersion { get; }
      string FirmwareVersion { get; }
      string DeviceErrorStatus { get; }
      string DeviceName { get; }
      EcDeviceConstants.DeviceEtherCatState DevEtherCatState { get; }
      Dictionary<int, string> PortsConnections { get; }
   }
}
