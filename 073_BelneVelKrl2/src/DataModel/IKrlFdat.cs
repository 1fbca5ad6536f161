using System.Collections.Generic;

namespace BelneVel.Krl2.DataModel
{
  /// <summary>
  /// KRL structure containing general information of the motion
  /// </summary>
  [Implementation(typeof(KrlFDat))]
  [KrlTypeName("FDAT", Declaration = "STRUC FDAT INT TOOL_NO, BASE_NO, IPO_MODE IPO_FRAME, CHAR POINT2[24], BOOL TQ_STATE, INT LOAD_NO")]
  public interface IKrlFDat : IKrlStruct, IEnumerable<KeyValuePair<string, object>>
  {
    /// <summary>
    /// Status of torque monitoring
    /// </summary>
    bool? TQState { get; set; }

    /// <summary>
    /// Frame for ptp movement
    /// </summary>
    KrlIpoMode? IpoFrame { get; set; }

    /// <summary>
    /// Maps to CHAR POINT2[24], so at most 24 characters.
    /// </summary>
    string Point2 { get; set; }

    /// <summary>
    /// TOOL_NO; null means the component is not set.
    /// </summary>
    int? ToolNumber { get; set; }

    /// <summary>
    /// BASE_NO; null means the component is not set.
    /// </summary>
    int? BaseNumber { get; set; }

    /// <summary>
    /// LOAD_NO; null means the component is not set.
    /// </summary>
    int? LoadNumber { get; set; }
  }
}
