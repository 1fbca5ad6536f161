/*
 * Computes six-axis forward kinematics through the kernel-system transformation inherited from
 * KinTransSixAxisRobot. Joint values are padded into a 12-element array and transformed against
 * the converted base frame. The resulting position is converted back and the tool frame is
 * appended. Each call updates KinematicStatus. MotionSpecifier is set from the kernel status only
 * on success, so after a failure it still holds the value from the previous successful call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.AtomsServices.Interfaces.KinematicMachineServices;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.KernelSystemProvider;
using BelneVel.KernelSystemWrapper.Math;
using BelneVel.KernelSystemWrapper.Trafo;

namespace BelneVel.KinematicTransformations
{

	internal class KinTransForwardSixAxisRobot : KinTransSixAxisRobot, IKinTransForward
    {
        public KinTransForwardSixAxisRobot(IObjectStore objectStore, IKernelSystemProviderFactory factory)
            : base(objectStore, factory)
        {
        }

        #region IKinTransForward Members

        public bool NeedsMotionSpecifier => false;

        public bool GeneratesMotionSpecifier => true;

        public IMotionSpecifier GetDefaultMotionSpecifier()
        {
            // Supplies the status pair (2, 2), the same second value that Transform uses when it
            // builds the specifier.
            return new MotionDescriptionSixAxisStatus(2, 2);
        }

        public IMotionSpecifier GetMotionSpecifierFromDescription(IMotionDescriptor descriptor)
        {
            throw new NotSupportedException();
        }

        public IMotionSpecifier MotionSpecifier { get; private set; }

        public KinTransStatusForward KinematicStatus { get; private set; }

        public Frame Transform(Dictionary<IKinematicNode, double> jointValues, IFrameTcpBaseReference flange, Frame baseFrame, IMotionSpecifier motionDescription)
        {
            // Uses the TCP conversion made for this kernel transformation
            // (GetTcpFrameForLandaliaTrafo), not the generic GetTcpFrame.
            return Transform(jointValues, MachineParameter.GetTcpFrameForLandaliaTrafo(flange), baseFrame, motionDescription);
        }

		public Frame Transform(Dictionary<IKinematicNode, double> axes, Frame tool, Frame baseFrame, IMotionSpecifier description)
        {
            // Without the inherited kernel transformation no pose can be computed. The caller gets
            // Frame.Zero together with the NoPositionInformation status.
            if (kernelSystemTrafo == null)
            {
                KinematicStatus = KinTransStatusForward.NoPositionInformation;
                return Frame.Zero;
            }

            double[] result;

            // Takes the values in the dictionary's enumeration order, not in the machine's node
            // order. Keys are not consulted at all.
            result = axes.Values.ToArray();

            // All other values are 0.
            Array.Resize(ref result, 12);

            IFrame base_frame = KinTransHelper.ConvertToKsFrame(baseFrame, provider);
            // An all-zero transform is passed to the kernel. The tool is applied afterwards in
            // Atoms frame form instead.
            IFrame transform = KinTransHelper.ConvertToKsFrame(Frame.Zero, provider);

            IForwardResult forwardResult = kernelSystemTrafo.TransformForward(result, base_frame, transform);
            if (forwardResult == null)
            {
                KinematicStatus = KinTransStatusForward.NoPositionInformation;
                return Frame.Zero;
            }

            // Stores the kernel's configuration status with a second value of 2, matching
            // GetDefaultMotionSpecifier.
            this.MotionSpecifier = new MotionDescriptionSixAxisStatus(forwardResult.Status, 2);
            KinematicStatus = KinTransStatusForward.Nothing;

            Frame position = KinTransHelper.ConvertToAtomsFrame(forwardResult.Position, provider);
            // The tool is multiplied onto the right, so it is expressed in the flange frame
            // returned by the kernel.
            position = position.Multiply(tool);
            return position;
        }

        #endregion IKinTransForward Members
    }
}
