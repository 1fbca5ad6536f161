using System;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    /// <summary>
    /// Contains arguments of the CSharp callbacks.
    /// </summary>
    internal class CSharpCallbackEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CSharpCallbackEventArgs"/> class.
        /// </summary>
        /// <param name="callbackId">Identifier of the callback.</param>
        /// <param name="context">Context of the interpreter.</param>
        internal CSharpCallbackEventArgs(string callbackId, IInterpreterContext context)
        {
            // Both arguments are required, so a handler can rely on CallbackId and Context never
            // being null.
            CallbackId = callbackId ?? throw new ArgumentNullException(nameof(callbackId));
            // The context passed to handlers is the live interpreter context, not a snapshot.
            Context = context ?? throw new ArgumentNullException(nameof(context));
        }

        /// <summary>
        /// Gets the context of the interpreter.
        /// </summary>
        /// <value>
        /// The <see cref="IInterpreterContext"/> object representing the context of the interpreter.
        /// </value>
        public IInterpreterContext Context { get; }

        /// <summary>
        /// Gets the identifier of the callback.
        /// </summary>
        /// <value>
        /// The unique identifier of the callback.
        /// </value>
        public string CallbackId { get; }
    }
}
