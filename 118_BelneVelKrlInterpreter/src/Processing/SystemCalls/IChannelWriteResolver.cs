namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
    /// <summary>
    /// Handles channel write calls. Callers are expected to call CanExecute first and call Execute
    /// only on a resolver that returned true for the same call.
    /// </summary>
    public interface IChannelWriteResolver
    {
        /// <summary>
        /// Decides if this resolver can resolve the channel write call.
        /// </summary>
        /// <param name="channelWriteCall">The channel write call.</param>
        /// <returns></returns>
        bool CanExecute(IChannelWriteCall channelWriteCall);

        /// <summary>
        /// Executes the specified channel write call.
        /// </summary>
        /// <param name="call">The channel write call.</param>
        void Execute(IChannelWriteCall call);
    }
}
