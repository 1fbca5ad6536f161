/*
 * Tracks which program, statement scope and statement index are active for teaching, derived from
 * the owner programming context and the shared statement helper. Nothing updates until Refresh is
 * called; it recomputes all three values, stores them, then raises the specific event for each
 * value that changed and finally one Changed event if any did. When no fitting scope is found, the
 * program's main routine serves as default scope, and index -1 means no statement is selected.
 */
using System;
using LanviTix.ProgrammingCore.Statements;
using TelveVo.UX.Shared;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// This class is the default implementation of the <see cref="IStatementTeachContext"/> interface. It keeps track
    /// of changes in the <see cref="IProgrammingContext"/> it is created from.
    /// </summary>
    public class StatementTeachContext : IStatementTeachContext
    {
        /// <summary>
        /// Creates a new StatementTeachContext object around the given programming context.
        /// </summary>
        public StatementTeachContext(IProgrammingContext owner)
        {
            this.owner = owner;
        }

        public event EventHandler Changed;

        public event EventHandler ActiveProgramChanged;

        public event EventHandler ActiveScopeChanged;

        public event EventHandler ActiveStatementChanged;

        public IProgram ActiveProgram { get; private set; }

        public IStatementScope ActiveScope { get; private set; }

        public int ActiveStatementIndex { get; private set; }

        public void Refresh()
        {
            GetScope(out var program, out var activeScope, out var activeStatementIndex);

            // The static object.Equals handles null on either side; the index is compared by
            // value.
            var hasProgramChanged = !Equals(ActiveProgram, program);
            var hasScopeChanged = !Equals(ActiveScope, activeScope);
            var hasStatementChanged = !Equals(ActiveStatementIndex, activeStatementIndex);

            // All three properties are assigned before any event fires, so every handler sees the
            // complete new state.
            ActiveProgram = program;
            ActiveScope = activeScope;
            ActiveStatementIndex = activeStatementIndex;

            if (hasProgramChanged)
            {
                ActiveProgramChanged?.Invoke(this, EventArgs.Empty);
            }

            if (hasScopeChanged)
            {
                ActiveScopeChanged?.Invoke(this, EventArgs.Empty);
            }

            if (hasStatementChanged)
            {
                ActiveStatementChanged?.Invoke(this, EventArgs.Empty);
            }

            if (hasProgramChanged || hasScopeChanged || hasStatementChanged)
            {
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        private static void GetDefaultScope(IProgram program, out IStatementScope scope, out int index)
        {
            // A missing or invalid program or main routine yields no scope at all.
            if (program == null || !program.IsValid || program.MainRoutine == null || !program.MainRoutine.IsValid)
            {
                scope = null;
                index = -1;
                return;
            }

            scope = program.MainRoutine;
            // The main routine is known as scope, but -1 marks that no statement within it is
            // selected.
            index = -1;
        }

        private void GetScope(out IProgram program, out IStatementScope scope, out int index)
        {
            program = owner.ActiveProgram?.OriginalProgram;
            if (program == null)
            {
                scope = null;
                index = -1;
                return;
            }

            // get active statement index inside routine or clicked scope (e.g. fold)
            scope = TelveVo.UX.Shared.StatementHelper.GetActiveScope(out var selectedIndex);
            if (scope == null)
            {
                GetDefaultScope(program, out scope, out index);
                return;
            }

            var programScope = StatementWalker.GetProgram(scope);
            // A scope that belongs to a different program than the active one is replaced by the
            // default scope.
            if (!Equals(programScope, program))
            {
                GetDefaultScope(program, out scope, out index);
                return;
            }

            // Example: a selected index of 3 becomes 2 and 1 becomes 0, while 0 and -1 pass
            // through unchanged.
            index = selectedIndex >= 1 ? selectedIndex - 1 : selectedIndex;
        }

        private readonly IProgrammingContext owner;
    }
}
