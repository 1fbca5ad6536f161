namespace BelneVel.DiagnosisData.Interfaces {
   /// <summary>
   /// The master instance at the root of a device tree.
   /// </summary>
   public interface IEcMasterDeviceInfo : IEcDeviceInfo {
   }
}
