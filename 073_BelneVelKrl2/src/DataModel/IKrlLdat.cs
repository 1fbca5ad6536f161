/*
 * Describes the KRL LDAT structure, whose declaration lists twelve components for the twelve
 * properties here; no KrlComponent attribute ties a property to its component name.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Interface naming pattern.")]
    [Implementation(typeof (KrlLDat))]
    [KrlTypeName("LDAT", Declaration = "STRUC LDAT REAL VEL, ACC, APO_DIST, APO_FAC, AXIS_VEL, AXIS_ACC, ORI_TYPE ORI_TYP, CIRC_TYPE CIRC_TYP, REAL JERK_FAC, GEAR_JERK, INT EXAX_IGN, CIRC_MODE CB")]
    public interface IKrlLDat : IKrlStruct,
            IEnumerable<KeyValuePair<string, object>>
    {
        double? Velocity { get; set; }
        double? Acceleration { get; set; }
        double? ApproximationDistance { get; set; }
        double? GearJerk { get; set; }
        int? ExternalAxisIgnore { get; set; }

        double? ApproximationFactor { get; set; }
        double? AxisVelocity { get; set; }
        double? AxisAcceleration { get; set; }
        /// <summary>
        /// ORI_TYP and CIRC_TYP are KRL enum components, held as the nullable KrlOrientationType
        /// and KrlCircularType.
        /// </summary>
        KrlOrientationType? OrientationType { get; set; }
        KrlCircularType? CircularType { get; set; }
        double? JerkFactor { get; set; }
        /// <summary>
        /// CB is of type CIRC_MODE, a struct, so it is held as an interface reference rather than a
        /// nullable value.
        /// </summary>
        IKrlCircMode CircMode { get; set; }
    }
}
