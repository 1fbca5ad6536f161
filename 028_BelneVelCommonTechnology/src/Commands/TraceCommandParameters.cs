namespace BelneVel.Common.Technology.Commands
{
    /// <summary>
    /// Names of the parameters of the trace command.
    /// </summary>
    public static class TraceCommandParameters
    {
        public const string Iterations = nameof(Iterations);
        public const string TraceDefinition = nameof(TraceDefinition);
        public const string TraceName = nameof(TraceName);
        public const string TraceType = nameof(TraceType);
    }
}
