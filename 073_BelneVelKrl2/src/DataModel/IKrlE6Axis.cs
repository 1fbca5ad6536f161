using System.Diagnostics.CodeAnalysis;

namespace BelneVel.Krl2.DataModel
{
  /// <summary>
  /// KRL structure containing temporary point values for axis motion
  /// </summary>
  [Implementation(typeof(KrlE6Axis))]
  [KrlTypeName("E6AXIS", Declaration = "STRUC E6AXIS REAL A1, A2, A3, A4, A5, A6, E1, E2, E3, E4, E5, E6")]
  public interface IKrlE6Axis : IKrlE3Axis
  {
    /// <summary>
    /// Value for external axis 4
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    double? E4 { get; }

    /// <summary>
    /// Value for external axis 5
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    double? E5 { get; }

    /// <summary>
    /// Value for external axis 6
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    double? E6 { get; }
  }
}
