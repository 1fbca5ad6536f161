/*
 * Extension methods that decide whether kinematic machines and modules carry catalog versions that
 * fit a controller's firmware or generation. Firmware strings are parsed with System.Version. The
 * wrong-version checks report no problem (false) when the firmware string is missing or
 * unparsable, but the firmware-minimum check treats the same case as a failure.
 * HasMachinesOfWrongCatalogVersion applies FitsForControllerGeneration to every active machine of
 * a controller. Minimum comparisons look only at major and minor numbers, except in
 * IsValidFor83Controllers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.MadaConfiguration.ViewModel
{
  public static class ElementVersionCheck
  {
    private const int Kr82MajorVersion = 8;
    private const int Kr82MinorVersion = 2;
    private const int UnityMachineMajorVersion = 3;
    private const int UnityMachineMinorVersion = 0;
    private const int MinimalMajorVersion = 8;
    private const int MinimalMinorVersion = 3;

    /// <summary>
    /// The 8.3.0 minimum used for both the module check and the firmware check.
    /// </summary>
    static readonly Version MadaVersion = new Version(MinimalMajorVersion, MinimalMinorVersion, 0);

    public static bool FitsForControllerGeneration(this IKinematicMachine machine, IDeviceController deviceController)
    {
      // Machines marked controller-independent fit every controller, even a null one.
      if (machine.IsControllerIndependent())
        return true;

      if (deviceController == null)
        return false;

      switch (deviceController.GetControllerGenerationType())
      {
        case ControllerGenerationType.Unknown:
          return false;
        case ControllerGenerationType.VersionKR8To83:
          // The lambda tests each active machine m for 8.3 validity, but its 8.2 fallback checks
          // the machine passed in. So a machine at 8.2, or with no version and therefore defaulted
          // to 8.2, fits whenever the controller has at least one active machine.
          var allMachines83 = deviceController.ActiveDevices.OfType<IKinematicMachine>();
          return allMachines83.Any(m => m.IsValidFor83Controllers() ||
                                        IsValid82(machine.Version ?? new Version(Kr82MajorVersion, Kr82MinorVersion, 0, 0)));
        case ControllerGenerationType.VersionKRC5ToC5:
          var allMachinesC5 = deviceController.ActiveDevices.OfType<IKinematicMachine>();
          // True if any active machine of the controller is of C5 generation, not necessarily this
          // one.
          return allMachinesC5.Any(m => m.IsValidForC5Controllers());
      }

      return false;
    }

    public static bool HasAMinimalVersionOf(this INamedDomainModule namedDomainModule, string firmwareVersion, bool throwOnInvalid = false)
    {
      if (firmwareVersion == null)
        return false;

      try
      {
        // new Version throws on malformed text such as "8" or "abc", which lands in the catch.
        var version = new Version(firmwareVersion);
        return HasAMinimalVersionOf(namedDomainModule, version, throwOnInvalid);
      }
      catch (Exception)
      {
        if (throwOnInvalid)
          throw new CatalogElementVersionConflictException(namedDomainModule);

        return false;
      }
    }

    public static bool HasAMinimalVersionOf(this INamedDomainModule namedDomainModule, Version firmwareVersion, bool throwOnInvalid = false)
    {
      var machineVersion = namedDomainModule.Version;

      // because of MDL issue overrule the machine version with 3.0 consider it as valid
      if (machineVersion != null && Equals(machineVersion.Major, 3) && Equals(machineVersion.Minor, 0))
        return true;

      // Only major and minor count: against a minimum of 8.3, 8.3.5 passes, 8.2.9 fails, and a
      // module with no version fails.
      if (machineVersion == null || machineVersion.Major < firmwareVersion.Major ||
          (machineVersion.Major == firmwareVersion.Major && machineVersion.Minor < firmwareVersion.Minor))
      {
        if (throwOnInvalid)
          throw new CatalogElementVersionConflictException(namedDomainModule);

        return false;
      }

      return true;
    }

    public static bool HasMachinesOfWrongCatalogVersion(this IDeviceController controller, out IList<IKinematicMachine> machinesWithWrongVersion)
    {
      // A missing or unparsable firmware string reports no wrong versions and leaves the list null
      // rather than empty.
      if (controller.FirmwareVersion == null)
      {
        machinesWithWrongVersion = null;
        return false;
      }

      try
      {
        new Version(controller.FirmwareVersion);
      }
      catch (Exception)
      {
        machinesWithWrongVersion = null;
        return false;
      }

      machinesWithWrongVersion = new List<IKinematicMachine>();

      var hasWrongVersion = false;
      foreach (var machine in controller.ActiveDevices.OfType<IKinematicMachine>())
      {
        if (!machine.FitsForControllerGeneration(controller))
        {
          machinesWithWrongVersion.Add(machine);

          hasWrongVersion = true;
        }
      }

      return hasWrongVersion;
    }

    public static bool HasMachinesOfWrongCatalogVersion(this IDeviceController controller)
    {
      if (controller.FirmwareVersion == null)
        return false;

      try
      {
        new Version(controller.FirmwareVersion);
      }
      catch (Exception)
      {
        return false;
      }

      // Same decision as the overload above, but stops at the first machine that does not fit and
      // collects nothing.
      return controller.ActiveDevices.OfType<IKinematicMachine>()
        .Any(machine => !machine.FitsForControllerGeneration(controller));
    }

    public static bool HasMinimalMadaVersion(this INamedDomainModule namedDomainModule, bool throwOnInvalid = false)
    {
      return namedDomainModule.HasAMinimalVersionOf(MadaVersion, throwOnInvalid);
    }

    public static bool HasMinimalRequiredFirmwareVersion(this IDeviceController controller)
    {
      return controller.HasMinimalRequiredFirmwareVersion(MadaVersion);
    }

    public static bool HasMinimalRequiredFirmwareVersion(this IDeviceController controller, Version minimalFirmwareVersion)
    {
      // Here missing or unparsable firmware counts as failing, whereas
      // HasMachinesOfWrongCatalogVersion treats it as no problem.
      if (string.IsNullOrEmpty(controller.FirmwareVersion))
        return false;

      try
      {
        var firmwareVersion = new Version(controller.FirmwareVersion);
        // Example against 8.3.0: firmware "8.3" passes, "8.2.1" fails on minor, and "9.0" passes
        // on major.
        if (firmwareVersion.Major < minimalFirmwareVersion.Major ||
            (firmwareVersion.Major == minimalFirmwareVersion.Major && firmwareVersion.Minor < minimalFirmwareVersion.Minor))
          return false;
      }
      catch (Exception)
      {
        // Version parsing failed
        return false;
      }

      return true;
    }

    public static bool IsControllerIndependent(this IKinematicMachine machine)
    {
      // Only the presence of the property matters, not its value.
      return machine != null && machine.PropertiesRoot.ContainsProperty("Mada/ControllerIndependent");
    }

    public static bool IsValidFor83Controllers(this IKinematicMachine machine)
    {
      if (machine == null)
        return false;

      // A machine without a version is treated as 8.2 and therefore fails the 8.3 minimum below.
      var version = machine.Version ?? new Version(Kr82MajorVersion, Kr82MinorVersion, 0, 0);

      //Because of an MDL issue we have to handle the version of the unity machine as an exception.
      if (version.Major == UnityMachineMajorVersion && version.Minor == UnityMachineMinorVersion)
        return true;

      // This is a full Version comparison, and the 8.3 minimum has no build or revision, so any
      // 8.3.x machine passes and 8.2.x fails.
      if (version < new Version(MinimalMajorVersion, MinimalMinorVersion))
        return false;

      //Machines that are composed by c5 and non-c5 machines should not get validated like this,
      //because the composition would then get validated differently from the individual parts
      if (machine.GetControllerGeneration() ==
          ControllerGenerationType.VersionKRC5ToC5)
      {
        return false;
      }

      return true;
    }

    public static bool IsValidForC5Controllers(this IKinematicMachine machine)
    {
      if (machine == null)
        return false;

      return machine.GetControllerGeneration() == ControllerGenerationType.VersionKRC5ToC5;
    }

    private static bool IsValid82(Version version)
    {
      // Exact major and minor match, so 8.2.7 counts but 8.1 does not.
      if (version.Major == Kr82MajorVersion && version.Minor == Kr82MinorVersion)
        return true;

      // version 0.0 is accepted for machines with third-party controllers
      if (version.Major == 0 && version.Minor == 0)
        return true;

      return false;
    }
  }
}
