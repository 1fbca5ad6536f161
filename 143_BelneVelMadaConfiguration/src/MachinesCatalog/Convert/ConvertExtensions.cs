/*
 * Maps between the machine-catalog model's enums and records and the kinematic-machine types used
 * in this configuration layer, in both directions. Some mappings are explicit switches that reject
 * unknown values. Others parse an enum from another enum's member name, so the two enums must
 * share member names. GetVariantInformation works the other way: it reads stored properties off an
 * existing IKinematicMachine to rebuild a catalog variant description. Product info is converted
 * into a display record whose catalog path is taken from the stored path or built from the
 * category hierarchy.
 */
using System;

using Landalia.MachineConfig.Model;

using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.MachinesCatalog.Convert.MachineToKinematicMachine;

namespace BelneVel.MadaConfiguration.MachinesCatalog.Convert
{
  using System.IO;
  using System.Linq;

  using JetBrains.Annotations;

  using BelneVel.AtomsServices.DeviceControllerServices;
  using Landalia.MachineConfig;
  using Landalia.MachineConfig.Model;
  using ControllerGeneration = Landalia.MachineConfig.Model.ControllerGeneration;

  using BelneVel.MadaConfiguration.KrcTypes;
  using BelneVel.MadaConfiguration.MachinesCatalog;
  using BelneVel.MadaConfiguration.MachinesCatalog.Convert.KinematicMachineToMachine;

  using MachineVariantInformation = Landalia.MachineConfig.Model.MachineVariantInformation;
  using Model = Landalia.MachineConfig.Model;
  using SupplyVoltage = BelneVel.MadaConfiguration.KrcTypes.SupplyVoltage;
  using DeltaWorkspace = BelneVel.MadaConfiguration.KrcTypes.DeltaWorkspace;
  using DenavitHartenbergParameters = BelneVel.MadaConfiguration.KrcTypes.DenavitHartenbergParameters;

  internal static class ConvertExtensions
  {
    /// <summary>
    /// Each value other than Robot and ExternalKinematic throws instead of getting a default.
    /// </summary>
    public static KinematicTypeEnum ToKinematicTypeEnum(this MachineType type)
    {
      switch (type)
      {
        case MachineType.Robot:
          return KinematicTypeEnum.Robot;

        case MachineType.ExternalKinematic:
          return KinematicTypeEnum.ExternalKinematic;

        default:
          throw new ArgumentOutOfRangeException(nameof(type), type, null);
      }
    }

    public static ControllerGenerationType ToControllerGenerationType(this ControllerGeneration controllerGeneration)
    {
      // Unlike the other switches here, an unmatched generation does not throw; it falls through
      // to Unknown after the switch.
      switch (controllerGeneration)
      {
        case ControllerGeneration.KRC1:
          return ControllerGenerationType.KRC1;

        case ControllerGeneration.KRC2:
          return ControllerGenerationType.KRC2;

          //no default, instead return it as unknown
      }

      return ControllerGenerationType.Unknown;
    }

    public static ControllerGeneration ToControllerGeneration(this ControllerGenerationType controllerGeneration)
    {
      // Enum.Parse matches by member name and ignores case, so a name with no counterpart in
      // ControllerGeneration throws ArgumentException. The same name-based approach is used by the
      // next three converters.
      return (ControllerGeneration)Enum.Parse(typeof(ControllerGeneration), controllerGeneration.ToString(), true);
    }

    public static ControllerFirmwareType ToControllerFirmwareType(this FirmwareType firmwareType)
    {
      return (ControllerFirmwareType)Enum.Parse(typeof(ControllerFirmwareType), firmwareType.ToString(), true);
    }

    public static FirmwareType ToFirmwareType(this ControllerFirmwareType firmwareType)
    {
      return (FirmwareType)Enum.Parse(typeof(FirmwareType), firmwareType.ToString(), true);
    }

    public static VariantSelectionMode ToSelectionMode(this KinematicMachineSelectionMode selectionMode)
    {
      return (VariantSelectionMode)Enum.Parse(typeof(VariantSelectionMode), selectionMode.ToString(), true);
    }

    public static SupplyVoltage ToSupplyVoltage(this Model.SupplyVoltage value)
    {
      // None and OED both collapse to Undefined, so converting back with ToModelSupplyVoltage
      // yields None and the OED distinction is lost.
      switch (value)
      {
        case Model.SupplyVoltage.None:
        case Model.SupplyVoltage.OED:
          return SupplyVoltage.Undefined;
        case Model.SupplyVoltage.V200:
          return SupplyVoltage.SV200;
        case Model.SupplyVoltage.V230:
          return SupplyVoltage.SV230;
        case Model.SupplyVoltage.V380:
          return SupplyVoltage.SV380;
        case Model.SupplyVoltage.V400:
          return SupplyVoltage.SV400;
        case Model.SupplyVoltage.V440:
          return SupplyVoltage.SV440;
        case Model.SupplyVoltage.V480:
          return SupplyVoltage.SV480;
        default:
          throw new ArgumentOutOfRangeException(nameof(value), value, null);
      }
    }

    public static Model.SupplyVoltage ToModelSupplyVoltage(this Interfaces.IProperty<SupplyVoltage> prop)
    {
      // A property that is not present is treated like an Undefined value and gives None rather
      // than reading Value.
      if (!prop.Exists)
      {
        return Model.SupplyVoltage.None;
      }

      return prop.Value.ToModelSupplyVoltage();
    }

    public static Model.SupplyVoltage ToModelSupplyVoltage(this SupplyVoltage supplyVoltage)
    {
      switch (supplyVoltage)
      {
        // SV120 has no model counterpart and is rejected explicitly, which keeps it apart from
        // truly unknown values that fall into the default branch.
        case SupplyVoltage.SV120:
          throw new NotSupportedException("Supply voltage V120 is not supported.");

        case SupplyVoltage.SV200:
          return Model.SupplyVoltage.V200;

        case SupplyVoltage.SV230:
          return Model.SupplyVoltage.V230;

        case SupplyVoltage.SV380:
          return Model.SupplyVoltage.V380;

        case SupplyVoltage.SV400:
          return Model.SupplyVoltage.V400;

        case SupplyVoltage.SV440:
          return Model.SupplyVoltage.V440;

        case SupplyVoltage.SV480:
          return Model.SupplyVoltage.V480;

        case SupplyVoltage.Undefined:
          return Model.SupplyVoltage.None;
        default:
          throw new ArgumentOutOfRangeException(nameof(supplyVoltage), supplyVoltage, null);
      }
    }

    public static MachineOrientation? ToMachineOrientation(this MachineMountingOrientation value)
    {
      switch (value)
      {
        // None means no mounting was specified, so the result is null rather than an orientation.
        case MachineMountingOrientation.None:
          return null;
        case MachineMountingOrientation.Custom:
          return MachineOrientation.Custom;
        case MachineMountingOrientation.Floor:
          return MachineOrientation.Floor;
        case MachineMountingOrientation.Ceiling:
          return MachineOrientation.Ceiling;
        case MachineMountingOrientation.Wall:
          return MachineOrientation.Wall;
        default:
          throw new ArgumentOutOfRangeException(nameof(value), value, null);
      }
    }

    public static MachineMontageVariantsInfo? ToMachineMontageVariantsInfo(this MachineMountingOrientationNames orientations)
    {
      // Null input gives null, so callers can pass an optional catalog entry straight through.
      if (orientations is null)
      {
        return null;
      }

      return new MachineMontageVariantsInfo
      {
        Ceiling = orientations.Ceiling,
        Floor = orientations.Floor,
        Wall = orientations.Wall
      };
    }

    public static DeltaWorkspace? ToDeltaWorkspace(this Landalia.MachineConfig.Model.DeltaWorkspace workspace)
    {
      if (workspace == null)
      {
        return null;
      }

      // Missing workspace bounds become 0. For example, Z1 = null and R1 = 250 give Z1 = 0 and R1
      // = 250.
      return new DeltaWorkspace
      {
        Z1 = workspace.Z1 ?? 0,
        Z2 = workspace.Z2 ?? 0,
        Z3 = workspace.Z3 ?? 0,
        R1 = workspace.R1 ?? 0,
        R2 = workspace.R2 ?? 0,
        Mode = workspace.Mode.ToOnOffSwitch()
      };
    }

    public static DenavitHartenbergParameters? ToDenavitHartenbergParameters(this Landalia.MachineConfig.Model.DenavitHartenbergParameters parameters)
    {
      if (parameters == null)
      {
        return null;
      }

      // Copies the parameters field by field without any unit or value conversion.
      return new DenavitHartenbergParameters
      {
        A = parameters.A,
        Alpha = parameters.Alpha,
        D = parameters.D,
        Eldh = parameters.Eldh,
        Pdh1Ro = parameters.Pdh1Ro,
        Pwpdhn = parameters.Pwpdhn,
        Rdh1Ro = parameters.Rdh1Ro,
        Rwpdhn = parameters.Rwpdhn,
        Theta = parameters.Theta
      };
    }

    public static OnOffSwitch ToOnOffSwitch(this DeltaWorkspaceMode mode)
    {
      // Only Restricted switches the workspace mode on; every other mode, including any added
      // later, maps to Off.
      return (mode == DeltaWorkspaceMode.Restricted) ? OnOffSwitch.On : OnOffSwitch.Off;
    }

    public static MachineVariantInformation GetVariantInformation(this IKinematicMachine kinematicMachine)
    {
      // Each value is read through extension getters on the machine's properties. A null name or a
      // missing catalog version becomes an empty string rather than null.
      var info = new MachineVariantInformation
      {
        Name = kinematicMachine.Name ?? string.Empty,
        ControllerGeneration = kinematicMachine.GetControllerGeneration().ToControllerGeneration(),
        FirmwareType = kinematicMachine.GetFirmwareType().ToFirmwareType(),
        SupplyVoltage = GetSupplyVoltage(kinematicMachine.GetSupplyVoltage()),
        Orientation = kinematicMachine.GetOrientation(),
        VariantVersion = kinematicMachine.GetOriginalCatalogVersion()?.ToString() ?? string.Empty
      };

      var firmwareVersion = kinematicMachine.GetFirmwareVersion();
      // FirmwareVersion is assigned only when one is stored, so otherwise the initializer's
      // default on MachineVariantInformation stays in place.
      if (firmwareVersion != null)
      {
        info.FirmwareVersion = firmwareVersion;
      }

      return info;
    }

    public static MachineProductInformation ToMachineProductInformation([NotNull] this MachineProductInfo productInfo, string displayName = null)
    {
      // The NotNull annotation only warns at compile time, so the explicit null check is still
      // needed at runtime.
      if (productInfo == null)
      {
        throw new ArgumentNullException(nameof(productInfo));
      }

      return new MachineProductInformation
      {
        DisplayName = productInfo.DisplayName ?? displayName,
        ArticleNumber = productInfo.ArticleNumber,
        Payload = productInfo.Payload,
        Range = productInfo.Range,
        Weight = productInfo.Weight,
        Vendor = productInfo.Vendor,
        Environments = productInfo.Environments?.ToList() ?? new System.Collections.Generic.List<string>(),
        AxesCount = productInfo.AxesCount,
        DrivesCount = productInfo.DrivesCount,
        Path = GetMachinePath(productInfo)
      };
    }

    /// <summary>
    /// An explicit Path wins. Otherwise the path is built from Category, Series, Family,
    /// OptionGroup and Option, stopping at the first empty level and joining with the platform
    /// directory separator. For example, Category "Robots", Series "S1" and an empty Family give
    /// Path.Combine("Robots", "S1").
    /// </summary>
    private static string GetMachinePath(MachineProductInfo info)
    {
      if (!string.IsNullOrEmpty(info.Path))
      {
        return info.Path;
      }

      if (string.IsNullOrEmpty(info.Category))
      {
        // Without a category no hierarchy can be built, so the machine is filed under the fixed
        // "Other" bucket, even if lower levels are set.
        return "Other";
      }
      if (string.IsNullOrEmpty(info.Series))
      {
        return info.Category;
      }
      if (string.IsNullOrEmpty(info.Family))
      {
        return Path.Combine(info.Category, info.Series);
      }
      if (string.IsNullOrEmpty(info.OptionGroup))
      {
        return Path.Combine(info.Category, info.Series, info.Family);
      }
      if (string.IsNullOrEmpty(info.Option))
      {
        return Path.Combine(info.Category, info.Series, info.Family, info.OptionGroup);
      }

      return Path.Combine(info.Category, info.Series, info.Family, info.OptionGroup, info.Option);
    }

    private static Model.SupplyVoltage GetSupplyVoltage(int? voltage)
    {
      if (voltage == null)
      {
        // An unset voltage is treated as V400, not as None.
        return Model.SupplyVoltage.V400;
      }

      // The number is prefixed with "V" to form a member name; for example, 480 becomes "V480" and
      // parses to V480. A number with no matching member gives None.
      return Enum.TryParse("V" + voltage, out Model.SupplyVoltage supplyVoltage)
        ? supplyVoltage
        : Model.SupplyVoltage.None;
    }

    private static MachineMountingOrientation GetOrientation(this IKinematicMachine kinematicMachine)
    {
      // The orientation is stored as a string property and parsed back by member name.
      IProperty<string> orientation = kinematicMachine.GetMachineParameters().MachineOrientation;

      if (!orientation.Exists)
      {
        return MachineMountingOrientation.None;
      }

      // This TryParse overload is case-sensitive, so "floor" does not match Floor and falls
      // through to None.
      if (Enum.TryParse(orientation.Value, out MachineMountingOrientation value))
      {
        return value;
      }

      return MachineMountingOrientation.None;
    }
  }
}
