using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.AtomsServices.ExtensionMethods
{
  /// <summary>Extension methods for <see cref="IDependencyDescription"/>.</summary>
  public static class DependencyExtensions
  {
    /// <summary>Gets the dependency type of a dependency description.</summary>
    public static DependencyType GetDependencyType(this IDependencyDescription dependency)
    {
      // Case is ignored, so "krcontroller" and "KRController" map alike. An unknown or empty name
      // makes Enum.Parse throw instead of returning a default.
      return (DependencyType) System.Enum.Parse(typeof (DependencyType), dependency.DependencyType, ignoreCase: true);
    }
  }
}
