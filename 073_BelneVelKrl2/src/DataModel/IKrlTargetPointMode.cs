using System.Collections.Generic;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Struct type representing the various TARGET_PT_MODE values.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Interface naming pattern.")]
    [KrlTypeName("TARGET_PT_MODE")]
    [Implementation(typeof(KrlTargetPointMode))]
    public interface IKrlTargetPointMode : IKrlStruct, IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>
        /// Gets or sets a value indicating whether the orientation is considered during inter- or extrapolation of the target point.
        /// </summary>
        [KrlComponent("ORI")]
        KrlTargetPointValues? Ori { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the external axis E1 is to be interpolated or ignored during inter- or extrapolation of the target point.
        /// </summary>
        [KrlComponent("E1")]
        KrlTargetPointValues? E1 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the external axis E2 is to be interpolated or ignored during inter- or extrapolation of the target point.
        /// </summary>
        [KrlComponent("E2")]
        KrlTargetPointValues? E2 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the external axis E3 is to be interpolated or ignored during inter- or extrapolation of the target point.
        /// </summary>
        [KrlComponent("E3")]
        KrlTargetPointValues? E3 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the external axis E4 is to be interpolated or ignored during inter- or extrapolation of the target point.
        /// </summary>
        [KrlComponent("E4")]
        KrlTargetPointValues? E4 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the external axis E5 is to be interpolated or ignored during inter- or extrapolation of the target point.
        /// </summary>
        [KrlComponent("E5")]
        KrlTargetPointValues? E5 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the external axis E6 is to be interpolated or ignored during inter- or extrapolation of the target point.
        /// </summary>
        [KrlComponent("E6")]
        KrlTargetPointValues? E6 { get; set; }
    }
}
