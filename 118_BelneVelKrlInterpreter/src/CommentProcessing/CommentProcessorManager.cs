/*
 * Keeps an ordered list of comment processors and offers each comment to the enabled ones in
 * registration order until one returns true. Register ignores a processor already in the list, and
 * Unregister ignores one that is absent. One ProcessorContext is built per comment and shared by
 * every processor tried for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.KrlInterpreter.Processing;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.CommentProcessing
{
    /// <inheritdoc cref="IMutableCommentProcessor" />
    internal class CommentProcessorManager : IMutableCommentProcessor
    {
        private readonly List<ICommentProcessor> processors = new List<ICommentProcessor>();

        /// <inheritdoc/>
        public void Register(ICommentProcessor processor)
        {
            if (processor == null)
            {
                throw new ArgumentNullException(nameof(processor));
            }

            // Duplicates are found with List.Contains, which compares using the processor's
            // Equals.
            if (processors.Contains(processor))
            {
                return;
            }

            processors.Add(processor);
        }

        /// <inheritdoc/>
        public void Unregister(ICommentProcessor processor)
        {
            if (processor == null)
            {
                throw new ArgumentNullException(nameof(processor));
            }

            processors.Remove(processor);
        }

        /// <inheritdoc/>
        public IReadOnlyList<ICommentProcessor> CommentProcessors => processors;

        /// <inheritdoc/>
        public void Process(string comment, IMutableInterpreterStep step, IInterpreterContext context, System.Threading.CancellationToken cancellationToken)
        {
            // With nothing registered, no context is built and the comment is ignored.
            if (processors.Count <= 0)
            {
                return;
            }

            try
            {
                var processorContext = new ProcessorContext(step, context, cancellationToken);

                // The enabled set is copied before the loop, so registering, unregistering or
                // toggling processors from inside a processor does not change the current pass.
                var activeProcessors = processors.Where(p => p.IsEnabled).ToArray();
                foreach (var p in activeProcessors)
                {
                    if (p.Process(comment, processorContext))
                    {
                        return;
                    }
                }
            }
            catch
            {
                // An exception from any processor marks the step as executed before it is
                // rethrown, so the step counts as executed even though processing failed.
                if (!step.IsExecuted)
                {
                    step.SetExecuted();
                }

                throw;
            }
        }
    }
}
