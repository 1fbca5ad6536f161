/*
 * Holds the data gathered for one frame or TCP reference along with its owning machine, and
 * resolves that reference the same way in each method. Each of the three methods checks whether
 * FrameReference is an IFrameReference and, if so, uses its GeometricFrame; any other value is
 * treated as an ITcpReference.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;

namespace BelneVel.RoboTeam.CodeGeneration
{
    internal struct FrameInformationStruct
    {
        public KrlFrameClass ExtractedFrame;
        public int FrameIndex;
        public string FrameName;
        public IFrameTcpBaseReference FrameReference;
        public string FrameSystemPath;
        public bool Initialized;
        public int MachineIndex;
        public string MachineSystemPath;
        public IKinematicMachine Master;

        public IDomainObject Dereference()
        {
            if (FrameReference is IFrameReference)
            {
                return (FrameReference as IFrameReference).GeometricFrame;
            }

            // A null FrameReference fails here with a null dereference, and a reference of neither
            // kind fails with an invalid cast.
            return ((ITcpReference)FrameReference).Tcp;
        }

        public string GetMoreSpecificDisplayName()
        {
            if (FrameReference is IFrameReference)
            {
                return (FrameReference as IFrameReference).GeometricFrame.DefaultName();
            }

            return (FrameReference as ITcpReference).GetMoreSpecificDisplayName();
        }

        /// <summary>
        /// The offset comes from the same frame or TCP object that Dereference returns.
        /// </summary>
        public Frame GetOffset()
        {
            if (FrameReference is IFrameReference)
            {
                return (FrameReference as IFrameReference).GeometricFrame.Offset;
            }

            return ((ITcpReference)FrameReference).Tcp.Offset;
        }
    }
}
