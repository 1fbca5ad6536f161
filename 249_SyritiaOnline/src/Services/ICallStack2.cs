using System.Collections.Generic;

namespace Syritia.Online.Services
{
    /// <summary>
    /// The call stack of a halted program, the current frame first.
    /// </summary>
    public interface ICallStack2
    {
        IList<ICallStackFrame2> CallStackFrames { get; }
    }
}
