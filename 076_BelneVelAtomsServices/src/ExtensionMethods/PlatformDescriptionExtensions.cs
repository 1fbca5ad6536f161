using BelneVel.AtomsServices.Interfaces.PlatformList;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.ExtensionMethods
{
  /// <summary>Extension methods for <see cref="PlatformDescription"/></summary>
  public static class PlatformDescriptionExtensions
  {
    /// <summary>Gets a string that is useful for status dialogs etc.</summary>
    public static string ToHumanReadableString(this PlatformDescription platformDescription)
    {
      // With no version the result is the bare controller type, so no dangling "V" appears.
      // Otherwise "8.2" gives "KRController V8.2".
      if (string.IsNullOrEmpty(platformDescription.ControllerVersion))
      {
        return StringExtensions.ToInvariantString(platformDescription.ControllerType);
      }
      return
        StringExtensions.FormatInvariant("{0} V{1}", platformDescription.ControllerType,
          platformDescription.ControllerVersion);
    }
  }
}
