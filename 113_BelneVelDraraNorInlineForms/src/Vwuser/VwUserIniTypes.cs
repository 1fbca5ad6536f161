namespace BelneVel.DraraNor.InlineForms.Vwuser
{
  /// <summary>
  /// Different Types of IniFiles: 
  ///   Standard
  ///   VW_USER_R
  ///   VW_USER_S
  /// </summary>
  public enum VwUserIniTypes
  {
    /// <summary>
    /// Standard is the first member, so it is the default value of this enum.
    /// </summary>
    Standard,
    VW_USER_R,
    VW_USER_S
  }

  /// <summary>
  /// Provides methods to generate the VW_USER fields and to select a field.
  /// </summary>
  public interface IUserFieldGenerator
  {
    /// <summary>
    /// Index of the field that SelectField activates.
    /// </summary>
    int FieldIndex { get; }

    /// <summary>
    /// Generates the VW_USER fields from an existing ini file.
    /// </summary>
    void Generate();

    /// <summary>
    /// Activates the respective field and makes it visible for the operator.
    /// </summary>
    void SelectField();
  }
}
