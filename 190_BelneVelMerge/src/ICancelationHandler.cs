namespace BelneVel.Merge
{
    /// <summary>
    /// Controls whether the current merge step may be cancelled and tracks whether it has been
    /// cancelled.
    /// </summary>
    public interface ICancelationHandler
    {
        /// <summary>
        /// Allows the step to be cancelable.
        /// </summary>
        void AllowCancelation();

        /// <summary>
        /// Forbids the step from being cancelled.
        /// </summary>
        void ForbidCancelation();

        /// <summary>
        /// Is cancel allowed?
        /// </summary>
        /// <returns>True when cancel is allowed.</returns>
        bool IsCancelAllowed();

        /// <summary>
        /// Cancel step.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Is step action canceled?
        /// </summary>
        /// <returns>True when canceled.</returns>
        bool IsCanceled();
    }
}
