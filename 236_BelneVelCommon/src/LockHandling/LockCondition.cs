namespace BelneVel.Common.LockHandling
{
    /// <summary>
    /// Condition deciding whether an element (e.g. a parameter) may be edited.
    /// </summary>
    public abstract class LockCondition
    {
        /// <summary>True if the condition is fulfilled for the parameter.</summary>
        public abstract bool IsFulfilled(object parameter);

        /// <summary>The text telling the user why the condition is not fulfilled, or null.</summary>
        public abstract string Message { get; }
    }
}
