using System;

using LanviTix.SafetyConfiguration.Contracts.Enums;

namespace LanviTix.SafetyConfiguration.Contracts.OptionHandling
{
  /// <summary>
  /// Maps safety option types to their option names and back. The two methods must stay exact
  /// inverses of each other.
  /// </summary>
  public static class SafetyOptionTypeConverter
  {
    /// <summary>
    /// Convert the given <see cref="SafetyOptionType"/> to it's name.
    /// </summary>
    /// <param name="safetyOptionType">Option to get name for.</param>
    /// <remarks>
    /// Please change implementation of this method and <see cref="ToType"/> when changes to option names are made! (variable names not possible since these are not equal to the option names).
    /// </remarks>
    /// <returns>Option name as string.</returns>
    public static string ToName(SafetyOptionType safetyOptionType)
    {
      // Each name here must match the string in the same case of ToType, or a round trip through
      // both methods fails.
      string result;
      switch (safetyOptionType)
      {
        case SafetyOptionType.SafeOperation:
          result = "SafeOperation";
          break;

        case SafetyOptionType.SafeRangeMonitoring:
          result = "SafeRangeMonitoring";
          break;

        case SafetyOptionType.SafeSingleBrake:
          result = "SafeSingleBrake";
          break;

        case SafetyOptionType.SafeVelocityMonitoring:
          result = "SafeVelocityMonitoring";
          break;

        // Packages of other product lines (named like their values).
        case SafetyOptionType.Safeoperation_SafeCartesian_SafeKinematic:
          result = "Safeoperation_SafeCartesian_SafeKinematic";
          break;
        case SafetyOptionType.Safeoperation_SafeCartesian_SafeKinematic_SafeRangeMonitoring:
          result = "Safeoperation_SafeCartesian_SafeKinematic_SafeRangeMonitoring";
          break;
        case SafetyOptionType.SafeOperationSlim:
          result = "SafeOperationSlim";
          break;
        case SafetyOptionType.CollabBase:
          result = "CollabBase";
          break;
        case SafetyOptionType.CollabSpeed:
          result = "CollabSpeed";
          break;
        case SafetyOptionType.SafeoperationAndVariableTools:
          result = "SafeoperationAndVariableTools";
          break;
        case SafetyOptionType.Standard:
          result = "Standard";
          break;
        case SafetyOptionType.F:
          result = "F";
          break;
        case SafetyOptionType.FX2ProfiNet:
          result = "FX2ProfiNet";
          break;
        case SafetyOptionType.Dcs:
          result = "Dcs";
          break;
        case SafetyOptionType.Wss:
          result = "Wss";
          break;

        // Enum values without a name, including values cast from undefined integers, end here and
        // throw.
        default:
          throw new ArgumentException($"The identifier for provided option type {safetyOptionType} cannot be resolved.");
      }

      return result;
    }

    /// <summary>
    /// Convert the given option (given as its name) to its type
    /// </summary>
    /// <param name="optionIdentifier">Option to convert to its type.</param>
    /// <returns>Converted type</returns>
    public static SafetyOptionType ToType(string optionIdentifier)
    {
      SafetyOptionType result;

      // The match is exact and case-sensitive. For example, "safeoperation" is not recognised.
      switch (optionIdentifier)
      {
        case "SafeOperation":
          result = SafetyOptionType.SafeOperation;
          break;

        case "SafeRangeMonitoring":
          result = SafetyOptionType.SafeRangeMonitoring;
          break;

        case "SafeSingleBrake":
          result = SafetyOptionType.SafeSingleBrake;
          break;

        case "SafeVelocityMonitoring":
          result = SafetyOptionType.SafeVelocityMonitoring;
          break;

        // Packages of other product lines (named like their values).
        case "Safeoperation_SafeCartesian_SafeKinematic":
          result = SafetyOptionType.Safeoperation_SafeCartesian_SafeKinematic;
          break;

        case "Safeoperation_SafeCartesian_SafeKinematic_SafeRangeMonitoring":
          result = SafetyOptionType.Safeoperation_SafeCartesian_SafeKinematic_SafeRangeMonitoring;
          break;

        case "SafeOperationSlim":
          result = SafetyOptionType.SafeOperationSlim;
          break;

        case "CollabBase":
          result = SafetyOptionType.CollabBase;
          break;

        case "CollabSpeed":
          result = SafetyOptionType.CollabSpeed;
          break;

        case "SafeoperationAndVariableTools":
          result = SafetyOptionType.SafeoperationAndVariableTools;
          break;

        case "Standard":
          result = SafetyOptionType.Standard;
          break;

        case "F":
          result = SafetyOptionType.F;
          break;

        case "FX2ProfiNet":
          result = SafetyOptionType.FX2ProfiNet;
          break;

        case "Dcs":
          result = SafetyOptionType.Dcs;
          break;

        case "Wss":
          result = SafetyOptionType.Wss;
          break;

        default:
          // A null or unknown identifier ends here and throws ArgumentException, so callers must
          // be ready to handle the exception.
          throw new ArgumentException($"The type for provided option identifier {optionIdentifier} cannot be resolved.");
      }

      return result;
    }
  }
}
