// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>An executor executed a statement.</summary>
    public class StatementExecutedEventArgs : EventArgs
    {
        public StatementExecutedEventArgs(IExecutor executor, bool isRunning, IStatement statement)
        {
            this.Executor = executor;
            this.IsRunning = isRunning;
            this.Statement = statement;
        }

        public IExecutor Executor { get; }

        public bool IsRunning { get; }

        public IStatement Statement { get; }
    }
}
