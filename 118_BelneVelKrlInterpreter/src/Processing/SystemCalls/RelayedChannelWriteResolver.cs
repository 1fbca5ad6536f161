namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
    using System;

    /// <summary>
    /// Implementation of the <see cref="IChannelWriteResolver"/> that uses a <see cref="Action{T}"/> to execute and a <see cref="Func{T, TResult}"/> as a can-execute method.
    /// </summary>
    public class RelayedChannelWriteResolver : IChannelWriteResolver
    {
        /// <summary>
        /// Both delegates are required by the constructor, so neither field is ever null.
        /// </summary>
        private readonly Func<IChannelWriteCall, bool> canExecute;
        private readonly Action<IChannelWriteCall> execute;

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayedChannelWriteResolver"/> type.
        /// </summary>
        /// <param name="execute">The method to execute.</param>
        /// <param name="canExecute">The method to determine whether the system call is resolvable and executable.</param>
        public RelayedChannelWriteResolver(Action<IChannelWriteCall> execute, Func<IChannelWriteCall, bool> canExecute)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }

        /// <summary>
        /// Delegates the decision to the supplied function, so the resolver holds no state of its
        /// own.
        /// </summary>
        public bool CanExecute(IChannelWriteCall channelWriteCall)
        {
            return this.canExecute(channelWriteCall);
        }

        public void Execute(IChannelWriteCall call)
        {
            this.execute(call);
        }
    }
}
