using System.Diagnostics.CodeAnalysis;

namespace BelneVel.Krl2.DataModel
{
  /// <summary>
  /// KRL structure containing temporary point values for pos motion
  /// </summary>
  [Implementation(typeof(KrlE6Pos))]
  [KrlTypeName("E6POS", Declaration = "STRUC E6POS REAL X, Y, Z, A, B, C, S, T, E1, E2, E3, E4, E5, E6")]
  public interface IKrlE6Pos : IKrlE3Pos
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
