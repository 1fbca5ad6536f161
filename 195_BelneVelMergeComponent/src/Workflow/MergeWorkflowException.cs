/*
 * Exception type for workflow failures. Because it implements ILocalizedException, TransitionBase
 * turns it into an error state that shows its message instead of rethrowing it.
 */
namespace BelneVel.MergeComponent.Workflow
{
    using System;
    using BelneVel.Merge;

    internal class MergeWorkflowException : Exception, ILocalizedException
    {
        public MergeWorkflowException()
        {
        }

        public MergeWorkflowException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        public MergeWorkflowException(String message)
            : base(message)
        {
        }
    }
}
