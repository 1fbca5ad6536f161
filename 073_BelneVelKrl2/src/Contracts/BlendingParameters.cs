namespace BelneVel.Krl2.Contracts
{
    using System;

    /// <summary>
    /// The parameters of the blending condition for all of the motion instructions.
    /// </summary>
    [Flags]
    public enum BlendingParameters
    {
        /// <summary>
        /// Unknown parameter.
        /// </summary>
        None = 0,

        /// <summary>
        /// No blending parameter given (the same value as <see cref="None"/>).
        /// </summary>
        Undefined = None,

        /// <summary>
        /// Takes CDIS into account for blending.
        /// </summary>
        C_Dis = 1,

        /// <summary>
        /// Takes CVEL into account for blending.
        /// </summary>
        C_Vel = 2,

        /// <summary>
        /// Takes CORI into account for blending.
        /// </summary>
        C_Ori = 3,

        /// <summary>
        /// Takes CPTP into account for blending.
        /// </summary>
        C_Ptp = 4,

        /// <summary>
        /// Takes CSPL into account for blending.
        /// </summary>
        C_Spl = 5,

        /// <summary>
        /// Takes CAPO into account for blending.
        /// </summary>
        C_Apx = 6,
        NONE = None,
        Off = None,
        On = 7,
        Standard = 8,
    }
}
