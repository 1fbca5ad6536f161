// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface IExecutor : IStatementExecutor, IPropertyContainer
    {
        IProgram Program { get; }
        IProgram ActiveProgram { get; set; }
        IEnumerable<IProgram> Programs { get; }
        IProgram CreateProgram();
        IProgram CreateProgram(string name);
        void DeleteProgram(IProgram program);
        ISignalMap DigitalInputSignals { get; set; }
        ISignalMap DigitalOutputSignals { get; set; }

        /// <summary>Whether the executor runs its programs.</summary>
        bool IsEnabled { get; set; }

        /// <summary>Raised after each statement the executor ran.</summary>
        event EventHandler<StatementExecutedEventArgs> StatementExecuted;

        /// <summary>Raised when the executed program has finished.</summary>
        event EventHandler<EventArgs> ProgramFinished;
    }
}
