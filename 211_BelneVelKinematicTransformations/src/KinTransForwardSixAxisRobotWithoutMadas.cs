/*
 * Computes six-axis forward kinematics analytically, without a kernel system. Every joint is
 * treated as a rotation in the A component. While the frames are gathered, a set of configuration
 * flags is derived from the signs and ranges of the joint values, and those flags become
 * MotionSpecifier. Missing joint values default to 0 instead of throwing. The result is finally
 * expressed relative to the inverse of the base frame.
 */
using System.Collections.Generic;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.AtomsServices.Interfaces.KinematicMachineServices;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.KinematicTransformations
{

	internal class KinTransForwardSixAxisRobotWithoutMadas : IKinTransForward
    {
        /// <summary>
        /// Tolerance for the "negative" tests: a value counts as negative only below -1e-8, so
        /// -1e-9 is treated as non-negative.
        /// </summary>
        const double eps = 1.0E-8;

        #region IKinTransForward Members

        public bool NeedsMotionSpecifier => false;

        public bool GeneratesMotionSpecifier => true;

        public IMotionSpecifier GetDefaultMotionSpecifier()
        {
            return new MotionDescriptionSixAxisStatus(2, 2);
        }

        public IMotionSpecifier GetMotionSpecifierFromDescription(IMotionDescriptor descriptor)
        {
            throw new System.NotSupportedException();
        }

        public IKinematicMachine KinematicMachine { get; set; }

        public KinTransStatusForward KinematicStatus => KinTransStatusForward.Nothing;

        public IMotionSpecifier MotionSpecifier { get; private set; }

        public Frame Transform(Dictionary<IKinematicNode, double> jointValues,
            IFrameTcpBaseReference flange,
            Frame baseFrame,
            IMotionSpecifier motionDescription)
        {
            return Transform(jointValues, MachineParameter.GetTcpFrame(flange), baseFrame, motionDescription);
        }

        public Frame Transform(Dictionary<IKinematicNode, double> jointValues, Frame tool, Frame baseFrame, IMotionSpecifier motionDescription)
        {
            // These flags go into MotionDescriptionSixAxisStatus in the order of the constructor
            // call below. Their defaults apply to any axis index the switch never reaches.
            bool a1Postive = true;
            bool a3Postive = true;
            bool a2Negative = false;
            bool a4Postive = true;
            bool a5Negative = false;
            bool a6Negative = false;
            bool a7Negative = false;
            bool a8Negative = false;
            double firstJointValue = 0;
            double val;

            bool element_3_check_value = false;

            IDomainObjectList<IKinematicNode> nodes = KinematicMachine.KinematicNodes;
            Frame[] frames = MachineParameter.GetFramesOfMaschine(KinematicMachine);

            // The loop and the fixed multiplications below assume at least six frames. Case 2 also
            // reads frames[3].
            int axisCount = frames.GetLength(0);

            List<Frame> proofmentFrames = new List<Frame>();

            // combine all frames into one list
            for (int i = 0; i < axisCount; i++)
            {
                proofmentFrames.Add(frames[i]);
                IKinematicNode node = nodes[i];
                if (!jointValues.ContainsKey(node))
                    val = 0;
                else
                    val = jointValues[node];

                // Linear nodes are not distinguished here, unlike in the serial transformation.
                // Every axis gets an A rotation by its value.
                proofmentFrames.Add(new Frame(0, 0, 0, val, 0, 0));
                switch (i)
                {
                    case 0:
                        firstJointValue = val;
                        a2Negative = val < -eps;
                        break;
                    case 1:
                        {
                            // Set when joint 1 is below -eps, despite the "Postive" in its name.
                            a4Postive = val < -eps;
                            break;
                        }
                    case 2:
                        {
                            // The negated angle, in degrees, of frame 3's XY offset. For example,
                            // frames[3] at X = 1, Y = 1 gives atan2 = 45°, so test = -45, and a
                            // joint 2 value of -30 makes a1Postive true.
                            double test = -DoubleExtensions.RadToDeg(System.Math.Atan2(frames[3].Y, frames[3].X));

                            a1Postive = val >= test;
                            a5Negative = val < -eps;
                            break;
                        }
                    case 3:
                        {
                            a6Negative = val < -eps;
                            break;
                        }
                    case 4:
                        {
                            a7Negative = val < -eps;
                            // True for values in [-180, 0) or at least 180. For example, -90 gives
                            // true, while 90 and -200 give false.
                            a3Postive = -180 <= val && val < 0 || val >= 180;
                            break;
                        }
                    case 5:
                        {
                            a8Negative = val < -eps;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }

            proofmentFrames.Add(tool);

            Frame result = Frame.Zero;
            // The first nine entries cover axes 0–3 (fixed frame plus rotation each) and the fixed
            // frame of axis 4. The remaining four (indices 9–12) are added after the check.
            result = result.Multiply(proofmentFrames[0]);
            result = result.Multiply(proofmentFrames[1]);
            result = result.Multiply(proofmentFrames[2]);
            result = result.Multiply(proofmentFrames[3]);
            result = result.Multiply(proofmentFrames[4]);
            result = result.Multiply(proofmentFrames[5]);
            result = result.Multiply(proofmentFrames[6]);
            result = result.Multiply(proofmentFrames[7]);
            result = result.Multiply(proofmentFrames[8]);
            // TurnAround with a rotation by the first joint value is applied to the partial chain.
            // The sign of the resulting X drives element_3_check_value.
            Frame help = result.TurnAround(Frame.Zero, new Frame(0, 0, 0, firstJointValue, 0, 0));

            element_3_check_value = help.X < 0;

            // Only indices 0–12 are multiplied: six frame/rotation pairs plus the tool for a
            // six-axis machine.
            result = result.Multiply(proofmentFrames[9]);
            result = result.Multiply(proofmentFrames[10]);
            result = result.Multiply(proofmentFrames[11]);
            result = result.Multiply(proofmentFrames[12]);

            // Premultiplies by the inverted base frame. The serial transformation instead places
            // baseFrame itself at the head of the chain.
            result = baseFrame.Invert().Multiply(result);

            MotionSpecifier = new MotionDescriptionSixAxisStatus(element_3_check_value, a1Postive,
                a3Postive, a2Negative, a4Postive, a5Negative, a6Negative,
                a7Negative, a8Negative);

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
