/*
 * Tracks the active teach location as a program, a scope and a statement index, with an event for
 * each and a general Changed event.
 */
using System;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    public interface IStatementTeachContext
    {
        event EventHandler Changed;
        event EventHandler ActiveProgramChanged;
        event EventHandler ActiveScopeChanged;
        event EventHandler ActiveStatementChanged;

        IProgram ActiveProgram { get; }
        IStatementScope ActiveScope { get; }
        int ActiveStatementIndex { get; }
    }
}
