/*
 * Describes the KRL LOAD structure, whose declaration text holds REAL M, FRAME CM and INERTIA J,
 * and pairs the interface with KrlLoad through its attributes.
 */
using System.Collections.Generic;

namespace BelneVel.Krl2.DataModel.DataTypes
{
    [Implementation(typeof (KrlLoad))]
    [KrlTypeName("LOAD", Declaration = "STRUC LOAD REAL M, FRAME CM, INERTIA J")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Interface naming pattern.")]
    public interface IKrlLoad : IKrlStruct,
            IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>
        /// CM is typed as the concrete KrlFrame and J as KrlInertia, not as their interfaces.
        /// </summary>
        KrlFrame CM { get; set; }
        KrlInertia J { get; set; }
        double? M { get; set; }
    }
}
