using System;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.AtomsServices.ExtensionMethods
{
  /// <summary>
  /// Extension methods for <see cref="ControllerType"/>.
  /// </summary>
  public static class ControllerTypeExtensions
  {
    /// <summary>Determines whether is controller.</summary>
    /// <param name="identifier">The identifier.</param>
    public static bool IsControllerType(this string identifier)
    {
      if (string.IsNullOrEmpty(identifier))
      {
        return false;
      }
      // The combined "KRController/VirtualKRController" label from ToHumanReadableString counts as
      // a controller type, even though it is no enum name.
      if (string.Equals(identifier, $"{ControllerType.KRController}/{ControllerType.VirtualKRController}"))
      {
        return true;
      }
      // Enum.IsDefined is case sensitive, and it also accepts numeric strings only if they equal a
      // defined value.
      return Enum.IsDefined(typeof (ControllerType), identifier);
    }

    /// <summary>Gets a string which indicates the user that there is a combined entry or not.</summary>
    public static string ToHumanReadableString(this ControllerType controllerType)
    {
      // NoController is shown as the combined label for both controller kinds, so the user sees
      // that one entry covers both.
      if (controllerType == ControllerType.NoController)
      {
        return
          $"{ControllerType.KRController}/{ControllerType.VirtualKRController}";
      }
      return controllerType.ToString();
    }
  }
}
