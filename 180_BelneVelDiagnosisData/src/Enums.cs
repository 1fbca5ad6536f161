namespace BelneVel.DiagnosisData {
   /// <summary>
   /// The named values are distinct powers of two. None (0) means no bus was chosen.
   /// </summary>
   public enum MasterInstanceId : uint {
      None,

      /// <summary>ID for ControllerBus</summary>
      ControllerBus = 1,

      /// <summary>ID for ExtensionBus</summary>
      ExtensionBus = 2,

      /// <summary>ID for SysBus</summary>
      SystemBus = 4,

      // Names the diagnosis clients and converter use for these masters.
      First = ControllerBus,
      Bus = ControllerBus,
      Local = ExtensionBus,
      Sensor = SystemBus
   }

   /// <summary>
   /// Values are not ordered by severity: Info (2) is above Warning (1). Compare for equality, not
   /// with greater-than.
   /// </summary>
   public enum ErrorLevel  {
      NoError = 0,
      
      Warning = 1,

      Info = 2,
      
      Error= 3,

      Warn = Warning
   }
}
