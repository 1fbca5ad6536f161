namespace BelneVel.ToolBaseManagement.Contracts
{
  public class ToolBaseConstants
  {
    /// <summary>
    /// Deployment path for $config.dat
    /// </summary>
    public const string ConfigDatPath = @"KRC:\R1\System\$config.dat";

    /// <summary>
    /// Deployment path for $custom.dat
    /// </summary>
    public const string CustomDatPath = @"KRC:\STEU\Mada\$custom.dat";
  }
}
