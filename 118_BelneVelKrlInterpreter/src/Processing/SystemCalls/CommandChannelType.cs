namespace BelneVel.KrlInterpreter.Processing.SystemCalls
{
    /// <summary>
    /// Identifies the command channel a channel write call targets, either the CMD channel or a
    /// function call channel.
    /// </summary>
    public enum CommandChannelType
    {
        Cmd,
        FunctionCall
    }
}
