/*
 * Detail record for one slave device: the short constructor sets name and address with empty
 * defaults, and the full constructor chains to it before filling image, vendor, product code,
 * versions, error status and EtherCAT state.
 */
using System.Collections.Generic;
using BelneVel.DiagnosisData.Extension;
using BelneVel.DiagnosisData.Interfaces;

namespace BelneVel.DiagnosisData {
   /// <summary>Class provides information about accessed device on connected EtherCat-bus 1.</summary>
   ///<seealso cref="BelneVel.DiagnosisData.Interfaces.IEcDeviceDetail" />
   public class EcSlaveDeviceDetail : IEcDeviceDetail {
      public EcSlaveDeviceDetail(string deviceName, ushort address ) {
         ImageUri = null;
         DeviceName = deviceName.EncodingString();
         Vendor = string.Empty;
         DeviceErrorStatus = string.Empty;
         PortsConnections = new Dictionary<int, string>();
         Address = address;
      }
      public EcSlaveDeviceDetail(string imageUri, string deviceName, string vendor, uint productCode, string hardwareVersion, string firmwareVersion, string errorStatus, ushort address, EcDeviceConstants.DeviceEtherCatState etherCatState ) : this(deviceName, address ) {
         ImageUri = imageUri;
         Vendor = vendor;
         ProductCode = productCode;
         HardwareVersion = hardwareVersion;
         FirmwareVersion = firmwareVersion;
         DeviceErrorStatus = errorStatus;
         DevEtherCatState = etherCatState;
      }

      public string DeviceName { get; }

      public string DeviceErrorStatus { get; }
      /// <summary>
      /// True for every state except OP, including SAFEOP and PREOP. After the short constructor
      /// the state is UNKNOWN (0), so this reports true.
      /// </summary>
      public bool HasEtherCatError  => DevEtherCatState != EcDeviceConstants.DeviceEtherCatState.OP;
      
      public EcDeviceConstants.DeviceEtherCatState DevEtherCatState { get; }

      /// <summary>
      /// Created empty in both constructors; the property has no setter, but callers can still add
      /// entries to the dictionary itself.
      /// </summary>
      public Dictionary<int, string> PortsConnections  { get; }

      public ushort Address { get; }
      public string ImageUri { get; }
      public string Vendor { get; }
      public uint ProductCode { get; }
      public string HardwareVersion { get; }
      public string FirmwareVersion { get; }

   }
}
