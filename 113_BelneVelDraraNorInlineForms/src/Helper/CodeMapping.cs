namespace BelneVel.DraraNor.InlineForms.Helper
{
    /// <summary>
    /// Module name parts the forms map to a code kind.
    /// </summary>
    public enum CodeMapping
    {
        /// <summary>A macro module (MAKRO*).</summary>
        MAKRO
    }
}
