using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.Krl2.DataModel
{
  /// <summary>
  /// KRL structure containing temporary point values for pos motion
  /// </summary>
  [Implementation(typeof(KrlFrame))]
  [KrlTypeName("FRAME", Declaration = "STRUC POS REAL X, Y, Z, A, B, C")]
  public interface IKrlFrame : IKrlStruct, IEnumerable<KeyValuePair<string, object>>
  {
    /// <summary>
    /// Value for x axis
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    double? X { get; }

    /// <summary>
    /// Value for y axis
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    double? Y { get; }

    /// <summary>
    /// Value for z axis
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    double? Z { get; }

    /// <summary>
    /// Value for rotation around the z axis
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    double? A { get; }

    /// <summary>
    /// Value for rotation around the y axis
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    double? B { get; }

    /// <summary>
    /// Value for rotation around the x axis
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    double? C { get; }
  }
}
