using System.Diagnostics.CodeAnalysis;

namespace BelneVel.Krl2.DataModel
{
  /// <summary>
  /// KRL structure containing temporary point values for pos motion
  /// </summary>
  [Implementation(typeof(KrlE3Pos))]
  [KrlTypeName("E3POS", Declaration = "STRUC E3POS REAL X, Y, Z, A, B, C, S, T, E1, E2, E3")]
  public interface IKrlE3Pos : IKrlPos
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
