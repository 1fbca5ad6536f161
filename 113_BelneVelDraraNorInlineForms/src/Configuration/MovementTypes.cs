namespace BelneVel.DraraNor.InlineForms.Configuration
{
    /// <summary>
    /// The types of movements.
    /// </summary>
    public enum MovementTypes
    {
        /// <summary>Point to point movement.</summary>
        PTP = 0,

        /// <summary>Point to point movement with correction.</summary>
        KPTP = 1,

        /// <summary>Linear movement.</summary>
        LIN = 2,

        /// <summary>Circular movement.</summary>
        CIR = 3,

        /// <summary>Linear movement with correction.</summary>
        KLIN = 4,

        /// <summary>Circular movement with correction.</summary>
        KCIR = 5,

        /// <summary>Search movement.</summary>
        SUCHEN = 6,

        /// <summary>Spline movement.</summary>
        SPL = 7,

        /// <summary>Linear spline segment.</summary>
        SLIN = 8,

        /// <summary>Circular spline segment.</summary>
        SCIR = 9,

        /// <summary>Point to point spline segment.</summary>
        SPTP = 10,

        /// <summary>Begin.</summary>
        BEGIN = 11,

        /// <summary>Header.</summary>
        HEADER = 12,

        /// <summary>End.</summary>
        END = 13,
    }
}
