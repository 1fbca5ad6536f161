/*
 * Plugin exported through MEF that, once Initialize has subscribed it to the programs observer's
 * RoutineAdded event, calls OnAdd on each position or scope statement in every added routine's
 * Statements; Exit unsubscribes. A scope statement's OnAdd returns at once after its first run,
 * and on that first run, when it was cloned, it also calls OnAdd on its child statements.
 */
using System;
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore.Programs.Observer;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.ProgrammingCore.Statements
{
    [Export(typeof(IPlugin))]
    public class StatementCloneWorkaround : IPlugin
    {
        private readonly IProgramsObserver programsObserver;

        [ImportingConstructor]
        public StatementCloneWorkaround(IProgramsObserver programsObserver)
        {
            this.programsObserver = programsObserver ?? throw new ArgumentNullException(nameof(programsObserver));
        }

        public void Initialize()
        {
            programsObserver.RoutineAdded += OnRoutineAdded;
        }

        public void Exit()
        {
            programsObserver.RoutineAdded -= OnRoutineAdded;
        }

        private void OnRoutineAdded(object sender, RoutineAddedEventArgs e)
        {
            foreach (var statement in e.Routine.Statements)
            {
                if (statement is LanviTixPositionStatement p)
                {
                    p.OnAdd();
                }

                if (statement is LanviTixScopeStatement s)
                {
                    s.OnAdd();
                }
            }
        }
    }
}
