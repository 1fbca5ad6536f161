using System;

namespace BelneVel.Diff.Views.ProgressBar
{
    /// <summary>
    /// Result of an operation run by a progress reporter; Error holds the exception the operation threw.
    /// </summary>
    public class ProgressResult<T>
    {
        public T Result { get; set; }

        public Exception Error { get; set; }
    }
}
