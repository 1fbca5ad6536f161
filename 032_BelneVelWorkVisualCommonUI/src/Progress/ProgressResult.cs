using System;

namespace BelneVel.WorkVisualCommonUI.Progress
{
    /// <summary>
    /// Outcome of work run under a progress reporter.
    /// </summary>
    public class ProgressResult
    {
        public object Result { get; set; }

        public Exception Error { get; set; }

        public bool Cancelled { get; set; }

        public bool OperationFailed => Error != null;
    }
}
