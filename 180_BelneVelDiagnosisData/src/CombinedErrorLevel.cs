namespace BelneVel.DiagnosisData {
   /// <summary>
   /// Pairs the level reported for a device with the level of its result; the two may differ.
   /// </summary>
   public class CombinedErrorLevel {
      /// <summary>
      /// A single level is used for both the device and the result.
      /// </summary>
      public CombinedErrorLevel( ErrorLevel errorLevel ) {
         DeviceErrorLevel = errorLevel;
         ResultErrorLevel = errorLevel;
      }

      public CombinedErrorLevel( ErrorLevel deviceErrorLevel, ErrorLevel resultErrorLevel ) {
         DeviceErrorLevel = deviceErrorLevel;
         ResultErrorLevel = resultErrorLevel;
      }
      /// <summary>Gets the device error level.</summary>
      /// <value>The device error level.</value>
      public ErrorLevel DeviceErrorLevel { get; }

      /// <summary>Gets the result error level.</summary>
      /// <value>The result error level.</value>
      public ErrorLevel ResultErrorLevel { get; }

      /// <summary>Determines whether the device or the result error level is other than no error.</summary>
      /// <returns><c>true</c> if is an error, <c>false</c> if not is an error.</returns>
      public bool IsError() {
         // Every level other than NoError counts, so Warning and Info also make this true.
         return DeviceErrorLevel != ErrorLevel.NoError || ResultErrorLevel != ErrorLevel.NoError;
      }
   }
}
