using System.Collections.Generic;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.KinematicTransformations
{
    /// <summary>
    /// Reads the geometry of a machine from its kinematic nodes: each node's origin is the fixed
    /// frame of its axis relative to the previous axis (the first relative to the machine's base).
    /// </summary>
    internal static class MachineParameter
    {
        /// <summary>
        /// The fixed frame of each axis, in the machine's node order.
        /// </summary>
        public static Frame[] GetFramesOfMaschine(IKinematicMachine machine)
        {
            var frames = new List<Frame>();
            foreach (IKinematicNode node in machine.KinematicNodes)
                frames.Add(node.Origin);
            return frames.ToArray();
        }

        /// <summary>
        /// The tool frame relative to the machine's last axis (flange); no reference gives the
        /// flange itself.
        /// </summary>
        public static Frame GetTcpFrame(IFrameTcpBaseReference flange)
        {
            return flange == null ? Frame.Zero : flange.Frame;
        }

        /// <summary>
        /// The tool frame as the kernel library takes it: the kernel computes the controller's
        /// flange from the machine data, so the tool is the reference's frame relative to that
        /// flange (the controller's tool data).
        /// </summary>
        public static Frame GetTcpFrameForLandaliaTrafo(IFrameTcpBaseReference flange)
        {
            return GetTcpFrame(flange);
        }
    }
}
