/*
 * A single shared MEF export that resolves the scope on every read: teach context, active robot,
 * its first KRL robot executor behavior, active program, main routine. It yields null if any link
 * in that chain is missing.
 */
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using LanviTix.ProgrammingCore.Execution;
using TelveVo.Create3D;

namespace LanviTix.MotionSimulation.Utilities
{
    [Export(typeof(IActiveScopeHelper))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ActiveScopeHelper : IActiveScopeHelper
    {
        public IStatementScope ActiveScope => IoC.Get<ITeachContext>()?
            .ActiveRobot?.Component?.Behaviors?
            .OfType<IKrlRobotExecutor>()
            .FirstOrDefault()?.ActiveProgram?
            .MainRoutine;
    }
}
