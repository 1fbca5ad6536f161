namespace BelneVel.AFApplicationCore.Prerequisites
{
    /// <summary>
    /// The result of checking one prerequisite: whether it is fulfilled and, if not, what is missing.
    /// </summary>
    public class PrerequisiteCheckResult
    {
        public PrerequisiteCheckResult(bool isFulfilled, string message = null)
        {
            IsFulfilled = isFulfilled;
            Message = message;
        }

        public bool IsFulfilled { get; }

        /// <summary>
        /// Gets the text shown to the user when the prerequisite is not fulfilled.
        /// </summary>
        public string Message { get; }
    }
}
