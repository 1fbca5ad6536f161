/*
 * Holds the WPF pack URIs of the PNG images in the Resources folder of the BelneVel.Dtms.Base
 * assembly: device state icons, message severity icons and LED colours. Each value is
 * ResourceSuffix followed by a file name, so the images must be built into that assembly under
 * exactly those names.
 */
namespace BelneVel.Dtms.Base.UserInterface.Topology.Resources
{
  /// <summary>
  /// Pack URIs of images embedded in the BelneVel.Dtms.Base assembly, all built from one common
  /// prefix.
  /// </summary>
  public static class ResourceUris
  {
    /// <summary>
    /// Static readonly fields initialize in textual order, so this one must stay above every field
    /// that concatenates it; placed below them, it would still be null and those URIs would hold
    /// only the file name.
    /// </summary>
    public static readonly string ResourceSuffix = "pack://application:,,,/BelneVel.Dtms.Base;component/Resources/";

    public static readonly string ConfiguredDeviceFallbackUri = ResourceSuffix + "ConfiguredDevice.png";
    public static readonly string ConfiguredDeviceOfflineIconUri = ResourceSuffix + "ConfiguredDeviceOffline.png";
    public static readonly string ConfiguredDeviceOnlineIconUri = ResourceSuffix + "ConfiguredDeviceOnline.png";
    public static readonly string VirtualDeviceIconUri = ResourceSuffix + "VirtualDevice.png";
    public static readonly string HotConnectIconUri = ResourceSuffix + "HotConnect.png";

    public static readonly string InfoUri = ResourceSuffix + "Info.png";
    public static readonly string WarningUri = ResourceSuffix + "Warning.png";
    public static readonly string ErrorUri = ResourceSuffix + "Error.png";

    public static readonly string LedGreenUri = ResourceSuffix + "LEDGreen.png";
    public static readonly string LedYellowUri = ResourceSuffix + "LEDYellow.png";
    public static readonly string LedRedUri = ResourceSuffix + "LEDRed.png";
    public static readonly string LedGreyUri = ResourceSuffix + "LEDGrey.png";
    public static readonly string LedBlackUri = ResourceSuffix + "LEDBlack.png";
  }
}
