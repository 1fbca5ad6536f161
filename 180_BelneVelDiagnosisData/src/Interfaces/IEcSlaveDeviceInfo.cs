/*
 * Slave device info, adding the slave ID and bulk error adding.
 */
using System.Collections.Generic;

namespace BelneVel.DiagnosisData.Interfaces {
   public interface IEcSlaveDeviceInfo : IEcDeviceInfo {
      uint SlaveId { get; }
      void AddErrors(IEnumerable<EcDeviceError> select);
   }
}
