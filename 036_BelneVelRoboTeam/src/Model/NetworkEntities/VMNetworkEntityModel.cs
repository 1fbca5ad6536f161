/*
 * Diagram circle for a device controller in the robots network that decides which safety
 * master-slave links the user may draw. CanStartJoint looks at the controller passed to the
 * constructor, while JointIsAcceptable looks at this circle's Data as the end of a joint. A link
 * is accepted only from another controller entity, only when it creates no cyclic master-slave
 * relation, and only when the start controller is not already one of this controller's safety
 * slaves.
 */
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel;
using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities;

namespace BelneVel.RoboTeam.Model.NetworkEntities
{
    public class VMNetworkEntityModel : CircleModel
    {
        private readonly IDeviceController deviceController;
        private IRobotsNetwork robotsNetwork;

        public VMNetworkEntityModel(IViewModel parent, IDeviceController deviceController,
            IRobotsNetwork robotsNetwork)
            : base(parent)
        {
            this.deviceController = deviceController;
            this.robotsNetwork = robotsNetwork;
        }

        public override bool CanStartJoint()
        {
            // A controller may start a link only when it has no safety master, or when its master
            // belongs to another team; a master in its own team blocks it.
            if (deviceController.SafetyMaster == null) return true;
            if (deviceController.SafetyMaster.Team != deviceController.Team) return true;
            return false;
        }

        public override bool JointIsAcceptable(JointModel joint)
        {
            if (!base.JointIsAcceptable(joint)) return false;
            if (Data != null)
            {
                var thisController = Data as IDeviceController;
                if (thisController != null)
                {
                    var container = joint.StartEntity.Data as IDeviceController;
                    if (container != null)
                    {
                        // A cycle check comes before the duplicate check, so a link that would
                        // close a master-slave loop is refused even when the pair is otherwise
                        // new.
                        if (SetSafetyMasterCommand.CheckForCyclicMasterSlaveRelation(thisController, container))
                        {
                            return false;
                        }
                        else
                        {
                            if (thisController.SafetySlaves.Contains(container))
                                return false;
                            return true;
                        }
                    }
                }
            }
            // The joint is refused when Data is missing or when either end's Data is not an
            // IDeviceController.
            return false;
        }
    }
}
