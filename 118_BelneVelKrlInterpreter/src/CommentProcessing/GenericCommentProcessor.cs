using System;
using BelneVel.Krl2.Annotations;

namespace BelneVel.KrlInterpreter.CommentProcessing
{
    /// <summary>
    /// Implements an comment processor with an generic processing method.
    /// </summary>
    public class GenericCommentProcessor : ICommentProcessor
    {
        /// <summary>
        /// Delegate that does the actual processing; it is never null after construction.
        /// </summary>
        private readonly Func<string, ICommentProcessorContext, bool> process;

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericCommentProcessor"/> class.
        /// </summary>
        /// <param name="process">The function to process the <see cref="Process(string,ICommentProcessorContext)"/> method (cannot be null).</param>
        /// <exception cref="ArgumentNullException"><paramref name="process"/> is <b>null</b>.</exception>
        public GenericCommentProcessor([NotNull] Func<string, ICommentProcessorContext, bool> process)
        {
            this.process = process ?? throw new ArgumentNullException(nameof(process));
            IsEnabled = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericCommentProcessor"/> class.
        /// </summary>
        /// <param name="process">The function to process the <see cref="Process(string,ICommentProcessorContext)"/> method (cannot be null).</param>
        /// <exception cref="ArgumentNullException"><paramref name="process"/> is <b>null</b>.</exception>
        public GenericCommentProcessor([NotNull] Func<string, bool> process)
            : this((string message, ICommentProcessorContext context) => process(message))
        {
        }

        /// <inheritdoc/>
        public bool Process(string comment, ICommentProcessorContext context)
        {
            // A disabled processor returns false, so the manager moves on to the next processor.
            if (!IsEnabled)
            {
                return false;
            }

            return process(comment, context);
        }

        /// <inheritdoc/>
        public bool IsEnabled { get; set; }
    }
}
