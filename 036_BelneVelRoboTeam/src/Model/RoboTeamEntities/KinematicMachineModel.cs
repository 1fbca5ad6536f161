/*
 * Diagram circle for a kinematic machine that also carries its geometric state and motion masters.
 * JointIsAcceptable decides whether a motion link drawn from another machine circle may end here.
 * Both machines must share a team or, when either has no team, the same controller, and this
 * machine must not already be a motion master of the start machine.
 */
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities;
using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel;

namespace BelneVel.RoboTeam.Model.RoboTeamEntities
{
    public class KinematicMachineModel : CircleModel
    {
        public KinematicMachineModel(IViewModel parent) : base(parent)
        {
        }

        public IGeometricState GeometricState { get; set; }
        public IDomainObjectList MotionMasters { get; set; }

        public override bool JointIsAcceptable(JointModel joint)
        {
            // A machine cannot link to itself.
            if (joint.StartEntity == this) return false;
            if (Data != null)
            {
                var thisMachine = Data as IKinematicMachine;
                if (thisMachine != null)
                {
                    var container = joint.StartEntity.Data as IKinematicMachine;
                    if (container == null) return false;
                    // The team check applies only when both controllers have a team: teams T and T
                    // pass, and teams T and U fail. If either team is null, the check falls back
                    // to requiring the very same controller object.
                    if (thisMachine.Controller.Team != null && container.Controller.Team != null)
                    {
                        if (thisMachine.Controller.Team != container.Controller.Team)
                            return false;
                    }
                    else if (thisMachine.Controller != container.Controller)
                    {
                        return false;
                    }
                    if (container != null)
                    {
                        // This refuses a repeat link. If this machine is already in the start
                        // machine's MotionMasters, the pair is already linked.
                        if (
                            !container.MotionMasters.Contains(
                                thisMachine))
                            return true;
                        return false;
                    }
                }
            }
            return false;
        }
    }
}
