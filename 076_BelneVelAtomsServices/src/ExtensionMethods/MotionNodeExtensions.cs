/*
 * Extension methods for motion nodes, covering two jobs. The first converts Cartesian positions
 * between world coordinates and the node's frame reference, and only Cartesian paths are
 * supported. The second reads and writes additional-axis values, stored as IKinematicNodePosition
 * entries in AxesPositions and matched by their kinematic node.
 */
using System;

using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Path;

namespace BelneVel.AtomsServices.ExtensionMethods
{
    public static class MotionNodeExtensions
    {
        public static Frame GetPositionInWorld(this IMotionNode node)
        {
            switch (node.Path.PathType)
            {
                case PathType.Joint:
                    // Joint paths have no Cartesian pose to convert, so they are rejected; any
                    // other path type falls through to InvalidOperationException.
                    throw new NotSupportedException();
                case PathType.Cartesian:
                    // A node without a frame reference uses Frame.Zero as its reference pose.
                    Frame frameReferenceInWorld = node.FrameReference != null ? node.FrameReference.GetPositionInWorld() : Frame.Zero;
                    return frameReferenceInWorld.Multiply(node.CartesianPosition);
            }

            throw new InvalidOperationException();
        }

        public static Boolean IsAxesNode(this IMotionNode node)
        {
            return !node.IsCartesian;
        }

        public static void SetPositionInWorld(this IMotionNode node, Frame positionInWorld)
        {
            switch (node.Path.PathType)
            {
                case PathType.Joint:
                    throw new NotSupportedException();
                case PathType.Cartesian:
                    Frame frameReferenceInWorld = node.FrameReference != null ? node.FrameReference.GetPositionInWorld() : Frame.Zero;
                    // Inverse of GetPositionInWorld: local = inverse(reference in world) × world,
                    // so reading the position back returns the pose that was set, up to rounding.
                    positionInWorld = frameReferenceInWorld.Invert().Multiply(positionInWorld);
                    node.CartesianPosition = positionInWorld;

                    return;
            }

            throw new InvalidOperationException();
        }
        public static void SetAddAxPosition(this IMotionNode motionNode, IKinematicNode kinematicNode, Double value)
        {
            IKinematicNodePosition position = null;

            // The loop does not break, so when several entries match, the last one is updated.
            foreach (IKinematicNodePosition pos in motionNode.AxesPositions)
            {
                if (pos.KinematicNode == kinematicNode)
                {
                    position = pos;
                }
            }

            if (position == null)
            {
                // A missing entry is created as a new domain object inside an object-store
                // transaction and added to AxesPositions; its value is assigned after the
                // transaction block ends.
                using (OsTrans ost = new OsTrans(motionNode))
                {
                    position = (IKinematicNodePosition)motionNode.GetService<IObjectStore>().DomainObjectManager.CreateDomainObject(typeof(IKinematicNodePosition));
                    position.KinematicNode = kinematicNode;
                    motionNode.AxesPositions.Add(position);
                    ost.EndUpdate();
                }
            }

            position.Value = value;
        }

        public static Boolean HasAddAxPosition(this IMotionNode motionNode, IKinematicNode kinematicNode)
        {
            foreach (IKinematicNodePosition pos in motionNode.AxesPositions)
            {
                if (pos.KinematicNode == kinematicNode)
                {
                    return true;
                }
            }

            return false;
        }

        public static Double GetAddAxPosition(this IMotionNode motionNode, IKinematicNode kinematicNode)
        {
            // Returns the first matching entry, while SetAddAxPosition updates the last; the two
            // differ only when entries are duplicated. Call HasAddAxPosition first, because a
            // missing entry throws.
            foreach (IKinematicNodePosition axPos in motionNode.AxesPositions)
            {
                if (axPos.KinematicNode == kinematicNode)
                {
                    return axPos.Value;
                }
            }

            throw new InvalidOperationException("For he given kinematic node no positon was found.");
        }
    }
}
