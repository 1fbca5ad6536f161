/*
 * Event data for Closed; Cancelled is true when Escape closed the popup, false after insertion or
 * focus loss.
 */
using System;

namespace BelneVel.Controls.CodeCompletion
{
    public class CodeCompletionClosedEventArgs : EventArgs
    {
        public CodeCompletionClosedEventArgs(bool cancelled)
            => Cancelled = cancelled;

        public CodeCompletionClosedEventArgs()
        {
        }

        public bool Cancelled { get; set; }
    }
}
