namespace BelneVel.CoreUtil.Logging
{
    using System;

    /// <summary>
    /// A bracket of an output window: ends its lines when disposed; the lines inside it go to its logger.
    /// </summary>
    public interface ILogBracket : IDisposable
    {
        IOutputWindow Logger { get; }
    }
}
