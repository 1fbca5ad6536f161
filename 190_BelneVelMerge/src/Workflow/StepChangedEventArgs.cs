/*
 * Event data that carries a merge step pair, the original and the current step, both fixed at
 * construction.
 */
using System;

namespace BelneVel.Merge.Workflow
{
    public class StepChangedEventArgs : EventArgs
    {
        public StepChangedEventArgs(IMergeStep originalStep, IMergeStep currentStep)
        {
            OriginalStep = originalStep;
            CurrentStep = currentStep;
        }

        /// <summary>
        /// Both properties are get-only and set only in the constructor, so handlers cannot change
        /// either step.
        /// </summary>
        public IMergeStep CurrentStep
        {
            get;
        }

        public IMergeStep OriginalStep
        {
            get;
        }
    }
}
