/*
 * Places and reads geometric positions through the object store's domain object manager. New
 * positions go under a parent frame, which defaults to the cell's world frame. A position within
 * its parent is the geometric state's Offset.
 */
using Syritia.ObjectStore;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.AtomsServicesInterfaces.PhysicalObjectServices;
using System;

namespace BelneVel.AtomsServices.PhysicalObjectServices
{
    public class PhysicalObjectServices : IPhysicalObjectServices
    {
        private readonly IObjectStore objStore;

        internal PhysicalObjectServices(IObjectStore objStore)
        {
            this.objStore = objStore;
        }

        /// <summary>
        /// A null parentFrame falls back to the world of the cell. The new position is created by
        /// the domain object manager, given the frame as Position2 and added to the parent's
        /// GeometricPositions, and the result of that Add is returned.
        /// </summary>
        public IGeometricPosition DefineGeometricPosition(IGeometricFrame parentFrame, Frame position)
        {
            if (parentFrame == null)
            {
                parentFrame = this.objStore.GetService<IAtomsServices>().TheCell.World;
            }

            var geometricPositionFactory = this.objStore.DomainObjectManager.CreateDomainObject(typeof(IGeometricPosition)) as IGeometricPosition;
            geometricPositionFactory.Position2 = position;
            return parentFrame.GeometricPositions.Add(geometricPositionFactory);
        }

        public void SetPositionInParent(IGeometricState geometricState, Frame frame)
        {
            geometricState.Offset = frame;
        }

        public Frame GetPositionInParent(IGeometricState geometricState)
        {
            return geometricState.Offset;
        }

        [Obsolete("Not used anymore. To be removed in 3.0.")]
        public Frame GetPositionInNextKinematic(IFrameReference frameReference)
        {
            // Offsets are accumulated by left-multiplying each frame's offset, starting from the
            // given reference and stopping before the first kinematic machine or at the root.
            // Example: reference A with offset Oa, whose parent B has offset Ob and whose next
            // parent is a machine, gives Ob·Oa·Zero.
            var positionFrameInNextKinematic = new Frame(Frame.Zero);
            while (frameReference != null)
            {
                if (frameReference.PhysicalObject is IKinematicMachine) break;
                positionFrameInNextKinematic = frameReference.GeometricFrame.Offset.Multiply(positionFrameInNextKinematic);
                frameReference = frameReference.GeometricState.ParentFrame;
            }
            return positionFrameInNextKinematic;
        }
    }
}
