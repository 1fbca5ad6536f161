namespace BelneVel.DraraNor.InlineForms.Helper
{
    /// <summary>
    /// Technology areas of the VW logic commands; their names are the command variants and the
    /// keys of the technology configuration accesses (lower case).
    /// </summary>
    public enum TechArea
    {
        /// <summary>Servo gun.</summary>
        SERVOGUN,
        /// <summary>Switch point on the path of a BO command.</summary>
        BSBO,
        /// <summary>Switch point on the path of an ARI command.</summary>
        BSARI,
        /// <summary>Analog output proportional to the velocity.</summary>
        ANAVPROP,
        /// <summary>Path trigger.</summary>
        TRIGGER
    }
}
