/*
 * Describes the KRL PDAT structure, and through KrlComponent attributes ties each property to its
 * KRL component name and an Order number.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Interface naming pattern.")]
    [Implementation(typeof (KrlPDat))]
    [KrlTypeName("PDAT", Declaration = "STRUC PDAT REAL VEL, ACC, APO_DIST, APO_MODE_T APO_MODE, REAL GEAR_JERK, INT EXAX_IGN")]
    public interface IKrlPDat : IKrlStruct,
            IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>
        /// The Order values run from 0 to 5 and put APO_MODE first, which is not the sequence of
        /// the declaration text (VEL, ACC, APO_DIST, APO_MODE, GEAR_JERK, EXAX_IGN).
        /// </summary>
        [KrlComponent("APO_MODE", Order = 0)]
        KrlApproximationMode? ApproximationMode { get; set; }
        [KrlComponent("APO_DIST", Order = 1)]
        double? ApproximationDistance { get; set; }        
        [KrlComponent("VEL", Order = 2)]
        double? Velocity { get; set; }
        [KrlComponent("ACC", Order = 3)]
        double? Acceleration { get; set; }        
        [KrlComponent("GEAR_JERK", Order = 4)]
        double? GearJerk { get; set; }
        [KrlComponent("EXAX_IGN", Order = 5)]
        int? ExternalAxisIgnore { get; set; }
    }
}
