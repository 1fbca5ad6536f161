// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>An executor of statement programs: its programs and the active one.</summary>
    public interface IStatementExecutor : IBehavior
    {
        IProgram Program { get; }

        IProgram ActiveProgram { get; set; }

        IEnumerable<IProgram> Programs { get; }

        event EventHandler<EventArgs> ActiveProgramChanged;

        event EventHandler<ProgramAddedEventArgs> ProgramAdded;

        event EventHandler<ProgramRemovingEventArgs> ProgramRemoving;
    }
}
