/*
 * Typed view of the HDAT structure declared in its attributes. Each REAL component is a settable
 * nullable double, and the view can also be enumerated as name and value pairs.
 */
using System.Collections.Generic;

namespace BelneVel.Krl2.DataModel
{
  /// <summary>
  /// KRL structure containing temporary point values for pos motion
  /// </summary>
  [Implementation(typeof(KrlHDat))]
  [KrlTypeName("HDAT", Declaration = "STRUC HDAT REAL HT_START,HT_DEST,APO_START,APO_DEST,ACC_START,ACC_DEST,VEL_START,VEL_DEST")]
  public interface IKrlHDat : IKrlStruct, IEnumerable<KeyValuePair<string, object>>
  {
    /// <summary>
    /// A null value marks a component with no value, so a partly filled structure can be
    /// represented.
    /// </summary>
    double? AccelerationStart { get; set; }

    double? AccelerationTarget { get; set; }

    double? ApproximationStart { get; set; }

    double? ApproximationTarget { get; set; }

    double? HeightStart { get; set; }

    double? HeightTarget { get; set; }

    double? VelocityStart { get; set; }

    double? VelocityTarget { get; set; }
  }
}
