using System;
using System.Threading.Tasks;

using JetBrains.Annotations;

namespace BelneVel.Merge.Workflow
{
    /// <summary>
    /// Walks the merge steps in order. StepChanging is raised before a step changes, and
    /// StepChanged after it. Check CanMoveNext or CanMovePrevious before moving.
    /// </summary>
    public interface IMergeWorkflow
    {
        /// <summary>
        /// Occurs when workflow changes the step.
        /// </summary>
        event EventHandler<StepChangedEventArgs> StepChanged;

        /// <summary>
        /// Occurs before workflow changes the step.
        /// </summary>
        event EventHandler StepChanging;

        /// <summary>
        /// Gets the current step.
        /// </summary>
        IMergeStep CurrentStep { get; }

        /// <summary>
        /// Determines whether this instance can move next step.
        /// </summary>
        /// <returns>True if method can move to next step.</returns>
        bool CanMoveNext();

        /// <summary>
        /// Determines whether this instance can move previous step.
        /// </summary>
        /// <returns>True if method can move to previous step.</returns>
        bool CanMovePrevious();

        /// <summary>
        /// Initializes the workflow.
        /// </summary>
        /// <param name="parameter">Parameter used for the first step.</param>
        /// <param name="forceStart">Force start of the next step.</param>
        Task Initialize([CanBeNull] object parameter, bool forceStart);

        /// <summary>
        /// Move the workflow to next step.
        /// </summary>
        Task MoveNextAsync();

        /// <summary>
        /// Move the workflow to previous step.
        /// </summary>
        Task MovePreviousAsync();
    }
}
