using System.Collections.Generic;

namespace BelneVel.Krl2.DataModel
{
  /// <summary>
  /// Structure holding circ movement motion mode
  /// </summary>
  [KrlTypeName("CIRC_MODE", Declaration = "STRUC CIRC_MODE AUX_PT_MODE AUX_PT,TARGET_PT_MODE TARGET_PT")]
  [Implementation(typeof(KrlCircMode))]
  public interface IKrlCircMode : IKrlStruct, IEnumerable<KeyValuePair<string, object>>
  {
    /// <summary>
    /// Gets or sets the motion mode for aux pt
    /// </summary>
    [KrlComponent("AUX_PT", Order = 0, Type = typeof(KrlAuxiliaryPointMode))]
    IKrlAuxiliaryPointMode AuxiliaryPoint { get; set; }

    /// <summary>
    /// Gets or sets the motion mode for target pt
    /// </summary>
    [KrlComponent("TARGET_PT", Order = 1, Type = typeof(KrlTargetPointMode))]
    IKrlTargetPointMode TargetPoint { get; set; }
  }
}
