using TelveVo.Create3D;

namespace LanviTix.ObjectStoreMagic.ProjectObjectsMediators {
  internal partial class DeviceControllerMediator {
    /// <summary>
    /// The RCS property's allowed values come as <see cref="IAllowedValue"/>; they match as their
    /// value, name and localized name do.
    /// </summary>
    private static bool IsMatchingRcsVersion(string version, IAllowedValue v) {
      return IsMatchingRcsVersion(version, v as PropertyAllowedValue ?? new PropertyAllowedValue(v.Value, v.Name, v.LocalizedName));
    }
  }
}
