namespace BelneVel.ToolBaseManagement.Contracts
{
  public class ToolTypes
  {
    #region Constants

    public const string None = "NONE";
    public const string Tcp = "TCP";

    // The "k_type" variable is missing in some $config.dat example files. 
    // Because of this we have to define undefined bases as "BASE" bases and not as undefined.
    public const string Base = "BASE";
    /// <summary>
    /// Null is kept apart from "BASE", so undefined bases are never marked undefined just because
    /// k_type is missing.
    /// </summary>
    public const string Undefined = null;

    #endregion
  }
}
