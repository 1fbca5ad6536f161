/*
 * Hands comments beginning with "C#" to subscribers of CallbackOccured as code text plus the
 * interpreter context, without running the code itself. It is enabled on construction and declines
 * every comment while nobody subscribes.
 */
using System;
using BelneVel.Krl2.Annotations;
using BelneVel.KrlInterpreter.Processing.Statements;

namespace BelneVel.KrlInterpreter.CommentProcessing
{
    internal class CSharpCommentProcessor : ConfigurableCommentProcessor
    {
        public CSharpCommentProcessor()
        {
            IsEnabled = true;
        }

        public override string Name { get; } = "CSharp";

        public override bool Process([NotNull] string comment, [NotNull] ICommentProcessorContext context)
        {
            if (comment == null)
            {
                throw new ArgumentNullException(nameof(comment));
            }

            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // With no subscriber the comment returns false, so later processors still see it.
            if (!IsEnabled || CallbackOccured == null)
            {
                return false;
            }

            // Support for C# code within comments
            var isCSharp = comment.StartsWith("C#", StringComparison.OrdinalIgnoreCase);

            if (!isCSharp)
            {
                return false;
            }

            // execute C# code within comment
            var csharpCode = comment.Remove(0, 2).Trim();
            // Only the first two characters are removed, e.g. "C# Run();" becomes "Run();". Empty
            // code returns false, and so does a context other than ProcessorContext, which alone
            // supplies InterpreterContext.
            if (string.IsNullOrWhiteSpace(csharpCode) || !(context is ProcessorContext pc))
            {
                return false;
            }

            CallbackOccured?.Invoke(this, new CSharpCallbackEventArgs(csharpCode, pc.InterpreterContext));
            return true;
        }

        internal event EventHandler<CSharpCallbackEventArgs> CallbackOccured;
    }
}
