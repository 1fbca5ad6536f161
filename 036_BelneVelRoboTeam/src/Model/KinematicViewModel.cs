using Syritia.ObjectStore.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Commands;
using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel;

namespace BelneVel.RoboTeam.Model
{
    /// <summary>
    /// Diagram view model of a cell's kinematic machines: a connection drawn from one machine to
    /// another makes the source the motion master of the target.
    /// </summary>
    public class KinematicViewModel : VMWorkVisualDiagram
    {
        public KinematicViewModel(IViewModel parent, RoboTeamComponent component, ICell cell) : base(parent, component, cell, "Cell")
        {
            Cell = cell;
        }

        public ICell Cell { get; private set; }

        /// <summary>
        /// Like the team diagram: source is the master and target the slave; a relation the
        /// other way round already is not reversed.
        /// </summary>
        protected override void EstablishConnection(INamedDomainObject source, INamedDomainObject target)
        {
            IKinematicMachine master = source as IKinematicMachine;
            IKinematicMachine slave = target as IKinematicMachine;
            if (slave != null && master != null && !master.MotionMasters.Contains(slave))
            {
                new DefineMotionMasterSlaveRelationCommand(DiagramProvider.ObjectStore, slave, master).Execute();
            }
        }

        protected override object[] GetContext()
        {
            return new object[] { Cell };
        }
    }
}
