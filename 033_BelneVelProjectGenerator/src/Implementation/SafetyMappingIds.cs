namespace BelneVel.ProjectGenerator.Implementation
{
  /// <summary>
  /// Safety constants relevant for project generation.
  /// </summary>
  public class SafetyMappingIds
  {
    /// <summary>
    /// Value of ID2 to connect CIP Safety with safe PLC.
    /// </summary>
    public const string CIPSafety = "CIPSafetyCustomerInterface";

    /// <summary>
    /// Value of ID2 to connect FSoE with safe PLC.
    /// </summary>
    public const string FSoE = "FsoeCustomerInterface";

    /// <summary>
    /// Value of ID2 to connect PROFIsafe with safe PLC.
    /// </summary>
    public const string ProfiSafe = "ProfiSafeCustomerInterface";

    /// <summary>
    /// Value of ID2 to connect Safety via SIB with safe PLC.
    /// </summary>
    public const string SafetyOverSIB = "SafetyOverSIBCustomerInterface";

    /// <summary>
    /// Value of ID2 to connect Safety extended via SIB with safe PLC.
    /// </summary>
    public const string SafetyOverSIBExt = "SafetyOverSIBExtCustomerInterface";
  }
}
