using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.Krl2.DataModel
{
  /// <summary>
  /// KRL structure containing temporary point values for axis motion
  /// </summary>
  [Implementation(typeof(KrlAxis))]
  [KrlTypeName("AXIS", Declaration = "STRUC AXIS REAL A1, A2, A3, A4, A5, A6")]
  public interface IKrlAxis : IKrlStruct, IEnumerable<KeyValuePair<string, object>>
  {
    /// <summary>
    /// Value for axis 1
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    double? A1 { get; }

    /// <summary>
    /// Value for axis 2
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    double? A2 { get; }

    /// <summary>
    /// Value for axis 3
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    double? A3 { get; }

    /// <summary>
    /// Value for axis 4
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    double? A4 { get; }

    /// <summary>
    /// Value for axis 5
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    double? A5 { get; }

    /// <summary>
    /// Value for axis 6
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    double? A6 { get; }
  }
}
