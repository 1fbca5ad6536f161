using System.Diagnostics.CodeAnalysis;

namespace BelneVel.Krl2.DataModel
{
  /// <summary>
  /// KRL structure containing temporary point values for axis motion
  /// </summary>
  [Implementation(typeof(KrlE3Axis))]
  [KrlTypeName("E3AXIS", Declaration = "STRUC E3AXIS REAL A1, A2, A3, A4, A5, A6, E1, E2, E3")]
  public interface IKrlE3Axis : IKrlAxis
  {
    /// <summary>
    /// Value for external axis 1
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    double? E1 { get; }

    /// <summary>
    /// Value for external axis 2
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    double? E2 { get; }

    /// <summary>
    /// Value for external axis 3
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    double? E3 { get; }
  }
}
