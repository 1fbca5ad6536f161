/*
 * Control mode of an axis drive, stored in IKinematicJoint.AxisMode.
 */
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.KinematicMachine
{
    public enum AxisModeExecution
    {
        StandAlone = 0,
        PositionTracker = 1,
        PositionMaster = 2,
        PositionSlave = 3,
        TorqueSlave = 4
    }
}
