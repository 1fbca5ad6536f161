/*
 * Enumerations for basic and spline movement types, each member tagged through MovementTypeText
 * with its keyword text, such as PTP or SLIN. A third enum picks one of the two families.
 */
using BelneVel.Common.Technology.EasyTeachStatusKeyBar.Contracts.Attributes;

namespace BelneVel.Common.Technology.EasyTeachStatusKeyBar.Contracts
{
    public enum MovementBaseTypes
    {
        [MovementTypeText("PTP")]
        Ptp,

        [MovementTypeText("LIN")]
        Lin,

        [MovementTypeText("CIRC")]
        Circ
    }

    public enum MovementSplineTypes
    {
        [MovementTypeText("SPTP")]
        Sptp,

        [MovementTypeText("SLIN")]
        Slin,

        [MovementTypeText("SCIRC")]
        Scirc,

        [MovementTypeText("SPL")]
        Spl
    }

    public enum MovementTypes
    {
        BaseMovements,
        SplineMovements
    }
}
