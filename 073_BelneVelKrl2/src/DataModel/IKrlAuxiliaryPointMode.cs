using System.Collections.Generic;

namespace BelneVel.Krl2.DataModel
{
  /// <summary>
  /// Structure holding circ movement motion mode
  /// </summary>
  [KrlTypeName("AUX_PT_MODE", Declaration = "STRUC AUX_PT_MODE AUX_PT_VALUES ORI, E1, E2, E3, E4, E5, E6")]
  [Implementation(typeof(KrlAuxiliaryPointMode))]
  public interface IKrlAuxiliaryPointMode : IKrlStruct, IEnumerable<KeyValuePair<string, object>>
  {
    /// <summary>
    /// Gets the motion mode for aux pt orientation
    /// </summary>
    [KrlComponent("ORI")]
    KrlAuxiliaryPointValues? Ori { get; set; }

    /// <summary>
    /// Gets the motion mode for aux pt external axis E1
    /// </summary>
    [KrlComponent("E1")]
    KrlAuxiliaryPointValues? E1 { get; set; }

    /// <summary>
    /// Gets the motion mode for aux pt external axis E2
    /// </summary>
    [KrlComponent("E2")]
    KrlAuxiliaryPointValues? E2 { get; set; }

    /// <summary>
    /// Gets the motion mode for aux pt external axis E3
    /// </summary>
    [KrlComponent("E3")]
    KrlAuxiliaryPointValues? E3 { get; set; }

    /// <summary>
    /// Gets the motion mode for aux pt external axis E4
    /// </summary>
    [KrlComponent("E4")]
    KrlAuxiliaryPointValues? E4 { get; set; }

    /// <summary>
    /// Gets the motion mode for aux pt external axis E5
    /// </summary>
    [KrlComponent("E5")]
    KrlAuxiliaryPointValues? E5 { get; set; }

    /// <summary>
    /// Gets the motion mode for aux pt external axis E6
    /// </summary>
    [KrlComponent("E6")]
    KrlAuxiliaryPointValues? E6 { get; set; }
  }
}
