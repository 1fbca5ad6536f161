/*
 * Computes the pose of a serial kinematic chain by multiplying frames in order. The sequence is:
 * base frame, then for each axis its fixed machine frame followed by a joint frame, then the tool.
 * Linear joints contribute a Z translation by the joint value; all other joints contribute a
 * rotation in the A component. The flange overload turns the TCP reference into a tool frame and
 * delegates. No motion specifier is used or produced.
 */
using System.Collections.Generic;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.KinematicMachineServices;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.KinematicTransformations
{

	internal class KinTransForwardSerial : IKinTransForward
    {
        #region IKinTransForward Members

        /// <summary>
        /// Callers can check these two flags before touching MotionSpecifier or the specifier
        /// factory methods. Here every such member throws.
        /// </summary>
        public bool NeedsMotionSpecifier => false;

        public bool GeneratesMotionSpecifier => false;

        public KinTransStatusForward KinematicStatus => KinTransStatusForward.Nothing;

        public IMotionSpecifier GetDefaultMotionSpecifier()
        {
            throw new System.NotSupportedException();
        }

        public IMotionSpecifier GetMotionSpecifierFromDescription(IMotionDescriptor descriptor)
        {
            throw new System.NotSupportedException();
        }

        public IKinematicMachine KinematicMachine { get; set; }

        public IMotionSpecifier MotionSpecifier
        {
            get { throw new System.InvalidOperationException("This transformation does not generate a motion descriptor. That can be checked by getting the property generates motion descriptor."); }
        }

        /// <summary>
        /// MachineParameter.GetTcpFrame converts the flange reference into a plain tool frame, so
        /// both overloads share a single computation.
        /// </summary>
        public Frame Transform(
            Dictionary<IKinematicNode, double> jointValues,
            IFrameTcpBaseReference flange,
            Frame baseFrame,
            IMotionSpecifier motionDescription)
        {
            return Transform(jointValues, MachineParameter.GetTcpFrame(flange), baseFrame, motionDescription);
        }

        public Frame Transform(
            Dictionary<IKinematicNode, double> jointValues, 
            Frame tool, 
            Frame baseFrame, 
            IMotionSpecifier motionDescription)
        {
            IDomainObjectList<IKinematicNode> nodes = KinematicMachine.KinematicNodes;
            // frames[i] and nodes[i] are paired by index. The node list must therefore be at least
            // as long as the frame array.
            Frame[] frames = MachineParameter.GetFramesOfMaschine(KinematicMachine);

            // For example, with two axes the list ends up holding 1 + 2×2 + 1 = 6 frames: base,
            // frame0, joint0, frame1, joint1, tool.
            int axisCount = frames.GetLength(0);

            List<Frame> proofmentFrames = new List<Frame>();

            proofmentFrames.Add(baseFrame);

            // combine all frames into one list
            for (int i = 0; i < axisCount; i++)
            {
                proofmentFrames.Add(frames[i]);
                IKinematicNode node = nodes[i];
                // Every node up to axisCount needs a value, or ArgumentException is thrown. Extra
                // dictionary entries are ignored.
                if (!jointValues.ContainsKey(node))
                    throw new System.ArgumentException("The dictionary has to contain a value for each node of the machine.");

                if (node.IsLinear())
                    proofmentFrames.Add(new Frame(0, 0, jointValues[node], 0, 0, 0));
                else
                    proofmentFrames.Add(new Frame(0, 0, 0, jointValues[node], 0, 0));
            }

            proofmentFrames.Add(tool);

            // The chain is multiplied left to right, starting from Frame.Zero. The base frame is
            // applied first and the tool last.
            Frame result = Frame.Zero;

            foreach (Frame actualFrame in proofmentFrames)
                result = result.Multiply(actualFrame);

            return result;
        }

        #endregion IKinTransForward Members

        public event System.EventHandler Disposed;

        public System.ComponentModel.ISite Site { get; set; }

        public void Dispose()
        {
            if (Disposed != null)
                Disposed(this, System.EventArgs.Empty);
        }
    }

}
