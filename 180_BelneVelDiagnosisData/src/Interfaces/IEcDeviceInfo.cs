using System.Collections.Generic;

namespace BelneVel.DiagnosisData.Interfaces {
   /// <summary>
   /// Implemented by both the master and slave devices; children are reached through Devices.
   /// </summary>
   public interface IEcDeviceInfo {
      ushort ID { get; }
      /// <summary>
      ///    Gets the opened connections form devices on bus instances slave 0 = physically
      ///    connections slave 1 = connections on host controller ExtensionBus has no slave 1
      /// </summary>
      ///
      /// <value>The connections.</value>
      uint[] Connections { get; }
      EcDeviceConstants.DeviceConfiguredStatus DevConfigStatus { get; }
      EcDeviceConstants.DeviceErrorStatus DevErrorStatus { get; }
      IEcDeviceDetail DeviceDetail { get; }
      string DeviceName { get; }
      /// <summary>
      /// May be null when no errors were ever set, so check HasErrors first.
      /// </summary>
      IEnumerable<IMessage> Errors { get; }
      IEnumerable<IEcDeviceInfo> Devices { get; }

      bool HasErrors { get; }
      bool IsSelected { get; set; }
      void Add(IEcDeviceInfo deviceInfo);
   }
}
