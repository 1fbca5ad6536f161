using System;
using System.Threading.Tasks;

namespace BelneVel.Merge.Workflow
{
    /// <summary>
    /// One step of the merge workflow. The result of Finish is usually passed to Initialize of the
    /// next step, and Discard runs when the merge is cancelled.
    /// </summary>
    public interface IMergeStep : IDisposable
    {
        /// <summary>
        /// Activation of instance step.
        /// </summary>
        Task Activate();

        /// <summary>
        /// Initialization of instance step.
        /// </summary>
        /// <param name="parameter">Parameter from previous step (used for target or changes).</param>
        Task Initialize(object parameter);

        /// <summary>
        /// Gets a value indicating whether this instance can finish step.
        /// </summary>
        bool CanFinish();

        /// <summary>
        /// Discard changes made to instance step. Method is called whenever merge is canceled.
        /// </summary>
        Task Discard();

        /// <summary>
        /// Finish instance step.
        /// </summary>
        /// <returns>Result usually used as parameter for next instance step.</returns>
        Task<object> Finish();

        /// <summary>
        /// Is interaction required?
        /// </summary>
        /// <returns>Always true when conditions has to be checked.</returns>
        bool IsInteractionRequired();
    }
}
