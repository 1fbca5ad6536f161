namespace BelneVel.DraraNor.InlineForms.Helper
{
    /// <summary>
    /// Names of the controls of a logic fold text, e.g. "DELAY: 100 [ms]".
    /// </summary>
    public enum ControlName
    {
        /// <summary>The delay of a trigger or analog command.</summary>
        DELAY
    }
}
