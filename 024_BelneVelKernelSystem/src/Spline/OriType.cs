namespace BelneVel.KernelSystem.Spline
{
    /// <summary>
    /// Describes the type of an orientation component.
    /// </summary>
    public enum OriType
    {
        /// <summary>
        /// Constant orientation component
        /// </summary>
        Const,
        /// <summary>
        /// Variable orientation component
        /// </summary>
        Var,
        /// <summary>
        /// Ignore orientation component
        /// </summary>
        Ignore
    }
}
