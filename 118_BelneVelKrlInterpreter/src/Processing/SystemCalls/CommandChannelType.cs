namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
    /// <summary>
    /// Identifies the command channel a channel write call targets, either the CMD channel or a
    /// function call channel.
    /// </summary>
    public enum CommandChannelType
    {
        Cmd,
        FunctionCall,

        /// <summary>
        /// Names of the other version: the action channel ($CMD) and the I/O function channel ($FCT_CALL).
        /// </summary>
        Action = Cmd,
        Io = FunctionCall
    }
}
