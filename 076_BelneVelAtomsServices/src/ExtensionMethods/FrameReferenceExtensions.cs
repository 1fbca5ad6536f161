using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.AtomsServices.ExtensionMethods
{
    public static class FrameReferenceExtensions
    {
        public static string GetMoreSpecificDisplayName(this IFrameReference frameReference)
        {
            IDomainObject parent = frameReference.PhysicalObject;
            if (parent is IKinematicNode)
            {
                // Nodes are named after their kinematic machine, so the result reads
                // "Frame(Machine)".
                parent = (parent as IKinematicNode).KinematicMachine;
            }
            return string.Format("{0}({1})", frameReference.GeometricFrame.DefaultName(), parent.DefaultName());
        }

        /// <summary>
        /// Composes world pose as parent world pose × state offset × frame offset; the order
        /// matters since frame multiplication is not commutative. A missing frame or state gives
        /// Frame.Zero.
        /// </summary>
        public static Frame GetPositionInWorld(this IFrameReference frameReference)
        {
            if(frameReference.GeometricFrame == null || frameReference.GeometricState == null)
            {
                return Frame.Zero;
            }

            // Do we have a parent?
            if (frameReference.GeometricState.ParentFrame != null)
            {
                // Yes, get its position in world (recursion)
                Frame parentPositionInWorld = frameReference.GeometricState.ParentFrame.GetPositionInWorld();

                // Get the current position in world based on the parent position in world and add the own offset
                Frame newPos = parentPositionInWorld.Multiply(frameReference.GeometricState.Offset);
                return newPos.Multiply(frameReference.GeometricFrame.Offset);
            }

            // no parent, the current position in world is the own state offset
            Frame positionInWorld = frameReference.GeometricState.Offset;
            return positionInWorld.Multiply(frameReference.GeometricFrame.Offset);
        }

        /// <summary>
        /// Returns first IKinematicMachine queried along the descending parent chain
        /// </summary>
        public static IKinematicMachine GetParentKinematicMachine(this IFrameReference frameReference)
        {
            // Do we have this physical object ...
            IKinematicMachine ret = frameReference.PhysicalObject as IKinematicMachine;
            if (ret != null)
            {
                // Yes, return it
                return ret;
            }

            // no parent, return nullptr
            IFrameReference parentFrame = frameReference.GeometricState.ParentFrame;
            if (parentFrame == null)
            {
                return null;
            }

            // no phys object, but walk up the parent frames
            ret = parentFrame.PhysicalObject as IKinematicMachine;
            // Walks up parent frames until one belongs to an IKinematicMachine; returns null at
            // the top of the chain. A cycle in the parent chain would loop forever.
            while(ret == null)
            {
                parentFrame = parentFrame.GeometricState.ParentFrame;
                if (parentFrame == null)
                {
                    break; // none of parents in the chain has a phys obj. or the phys obj. not derived from IKinematicMachine
                }
                ret = parentFrame.PhysicalObject as IKinematicMachine;
            }

            return ret;
        }
    }
}
