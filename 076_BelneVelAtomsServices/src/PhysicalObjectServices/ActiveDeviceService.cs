/*
 * Finds the kinematic machine that a TCP reference belongs to by walking up its chain of parent
 * frames.
 */
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Interfaces.PhysicalObjectServices;

namespace BelneVel.AtomsServices.PhysicalObjectServices
{
    public class ActiveDeviceService : IActiveDeviceService
    {
        private readonly ITcpReference tcpReference;

        public ActiveDeviceService(ITcpReference tcpReference)
        {
            this.tcpReference = tcpReference;
        }

        /// <summary>
        /// Returns null for a null reference; otherwise returns the reference's own physical object
        /// if it is a machine, or else the first machine found going up through
        /// GeometricState.ParentFrame. Example: reference → frame A (not a machine) → frame B whose
        /// object is a machine returns B's machine, and a chain that ends with no machine returns
        /// null.
        /// </summary>
        public IKinematicMachine GetParentKinematicMachine()
        {
            if (this.tcpReference == null)
            {
                return null;
            }
            if (this.tcpReference.PhysicalObject is IKinematicMachine)
            {
                return this.tcpReference.PhysicalObject as IKinematicMachine;
            }
            var geometricState = this.tcpReference.GeometricState.ParentFrame;
            if (geometricState == null)
            {
                return null;
            }
            var parent = geometricState.PhysicalObject as IKinematicMachine;
            while (parent == null)
            {
                geometricState = geometricState.GeometricState.ParentFrame;
                if (geometricState == null)
                {
                    break;
                }
                parent = geometricState.PhysicalObject as IKinematicMachine;
            }
            return parent;
        }
    }
}
