/*
 * Holds two string constants, "RobRoot" and "Tool". Being const, their values are copied into
 * calling assemblies at build time.
 */
using BelneVel.Atoms.Kinematic;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;

namespace BelneVel.Atoms.PhysicalObject
{
 public class CompatibilityIdentifiers
 {
  public const string RobRoot = "RobRoot";
  public const string Tool = "Tool";
 }
}
