/*
 * Loads the managed kernel system assembly from the current directory by reflection, creates its
 * kernel system type and builds position transformations on top of it. The loaded assembly is kept
 * in a static field, so the first load is reused by every later call. CreatePositionTransformation
 * either creates a kernel system this way or takes one the caller supplies.
 */
namespace BelneVel.KernelSystem
{
  using System;
  using System.Diagnostics;
  using System.IO;
  using System.Reflection;
  using System.Security.Permissions;

  using BelneVel.KernelSystem.Math;
  using BelneVel.KernelSystem.Spline;
  using BelneVel.KernelSystem.Contracts;

  public class KernelSystemFactory
  {
    private static string kernelSystemName = "BelneVel.ManagedKernelSystem.dll";
    /// <summary>
    /// Set once by GetKernelSystem and never cleared, so a later call that builds a different path
    /// still gets this assembly.
    /// </summary>
    private static Assembly managedKernelSystem;

    public static IPositionTransformation CreatePositionTransformation(string madaDirectory)
    {
      return new PositionTransformation(KernelSystemFactory.CreateKernelSystem(), madaDirectory);
    }

    public static IPositionTransformation CreatePositionTransformation(IKernelSystem kernelSystem, string madaDirectory)
    {
      return new PositionTransformation(kernelSystem, madaDirectory);
    }

    public static IKernelSystem CreateKernelSystem()
    {
      // Path.GetFullPath(".") resolves against the process's current working directory, so the DLL
      // is looked for wherever the process was started.
      var pathKernelSystem = Path.GetFullPath(".");
      pathKernelSystem = Path.Combine(pathKernelSystem.ToLowerInvariant(), kernelSystemName);
      // A missing file only writes a trace line; the failure then surfaces from Assembly.LoadFile.
      Trace.WriteLineIf(!File.Exists(pathKernelSystem), "File not exist: " + pathKernelSystem);
      
      var managedKernelSystem = GetKernelSystem(pathKernelSystem);
      var kernelSystemType = "BelneVel.ManagedKernelSystem.KernelSystem";
      var type = GetKernelSystemType(managedKernelSystem, kernelSystemType);

      if (type == null)
      {
        throw new NotSupportedException(string.Format("The type {0} was not found.", kernelSystemType));
      }

      // The as-cast yields null rather than throwing if the found type does not implement
      // IKernelSystem.
      return Activator.CreateInstance(type) as IKernelSystem;
    }

    private static Assembly GetKernelSystem(string path)
    {
      if (managedKernelSystem == null)
      {
        managedKernelSystem = Assembly.LoadFile(path);
      }

      return managedKernelSystem;
    }

    private static Type GetKernelSystemType(Assembly kernelSystem, string typeName)
    {
      return kernelSystem.GetType(typeName);
    }
  }
}
