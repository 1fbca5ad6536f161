/*
 * Detail record for the bus master, holding only a name and, through the second constructor, an
 * EtherCAT state; the other IEcDeviceDetail members stay empty strings, null or zero.
 */
using System.Collections.Generic;
using BelneVel.DiagnosisData.Extension;
using BelneVel.DiagnosisData.Interfaces;

namespace BelneVel.DiagnosisData {
   public class EcMasterDeviceDetail : IEcDeviceDetail {
      public EcMasterDeviceDetail(string deviceName) {
         ImageUri = null;
         DeviceName = deviceName.EncodingString();
         Vendor = string.Empty;
         DeviceErrorStatus = string.Empty;
      }
      public EcMasterDeviceDetail(string deviceName, EcDeviceConstants.DeviceEtherCatState etherCatState) : this(deviceName) {
         DevEtherCatState = etherCatState;
      }

      public string DeviceName { get; }

      public string DeviceErrorStatus { get; }

      public EcDeviceConstants.DeviceEtherCatState DevEtherCatState { get; }

      /// <summary>
      /// Always null for the master, unlike the slave detail, whose dictionary is always created.
      /// </summary>
      public Dictionary<int, string> PortsConnections => null;

      public ushort Address { get; }
      public string ImageUri { get; }

      public string Vendor { get; }

      public uint ProductCode { get; }

      public string HardwareVersion { get; }

      public string FirmwareVersion { get; }
   }
}
