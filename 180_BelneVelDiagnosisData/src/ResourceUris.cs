/*
 * Central list of pack URIs for the images shown in the device tree: device kind icons, message
 * severity icons and LED colours. Each URI is ResourceSuffix plus a file name, so moving the
 * resources folder means changing only that base.
 */
namespace BelneVel.DiagnosisData {
   public static class ResourceUris {
      /// <summary>
      /// WPF pack URI base: application:,,, addresses the application package, and
      /// BelneVel.DiagnosisData;component selects the resources built into that assembly.
      /// </summary>
      public static readonly string ResourceSuffix = @"pack://application:,,,/BelneVel.DiagnosisData;component/Resources/";
      /// <summary>
      /// The images must be embedded as resources in the BelneVel.DiagnosisData assembly under
      /// Resources, or these pack URIs will not resolve.
      /// </summary>
      public static readonly string ConfiguredDeviceFallbackUri = ResourceSuffix + "ConfiguredDevice.png";
      public static readonly string ConfiguredDeviceOfflineIconUri = ResourceSuffix + "ConfiguredDeviceOffline.png";
      public static readonly string ConfiguredDeviceOnlineIconUri = ResourceSuffix + "ConfiguredDeviceOnline.png";
      public static readonly string VirtualDeviceIconUri = ResourceSuffix + "VirtualDevice.png" ;
      public static readonly string HotConnectIconUri = ResourceSuffix + "HotConnect.png";
      public static readonly string InfoUri = ResourceSuffix + "Info.png";
      public static readonly string WarningUri = ResourceSuffix + "Warning.png";
      public static readonly string ErrorUri = ResourceSuffix + "Error.png";
      /// <summary>
      /// Green, yellow and red match the colour names given to the DeviceErrorStatus values; grey
      /// and black have no such counterpart there.
      /// </summary>
      public static readonly string LedGreenUri = ResourceSuffix + "LEDGreen.png";
      public static readonly string LedYellowUri = ResourceSuffix + "LEDYellow.png";
      public static readonly string LedRedUri = ResourceSuffix + "LEDRed.png";
      public static readonly string LedGreyUri = ResourceSuffix + "LEDGrey.png";
      public static readonly string LedBlackUri = ResourceSuffix + "LEDBlack.png";
   }
}
