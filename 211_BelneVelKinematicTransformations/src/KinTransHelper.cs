/*
 * Converts frames between the Atoms Frame (X, Y, Z, A, B, C) and the kernel system's IFrame, using
 * the provider for construction and Euler extraction. It also adjusts six joint angles by a full
 * turn so that their signs match requested turn flags.
 */
using BelneVel.Atoms.Kinematic;
using BelneVel.KernelSystemProvider;
using BelneVel.KernelSystemWrapper.Math;


namespace BelneVel.KinematicTransformations
{
	internal static class KinTransHelper
    {
        public static Frame ConvertToAtomsFrame(IFrame frame, IKernelSystemProvider provider)
        {
            IVector3 pos = frame.Pos;
            IOrientation ori = frame.Ori;
            // Orientation is decomposed into ZYX Euler angles by the provider and mapped to A, B
            // and C in that order.
            IEulerZYX euler = provider.GetEuler(ori);
            return new Frame(pos.X, pos.Y, pos.Z, euler.A, euler.B, euler.C);
        }

        public static IFrame ConvertToKsFrame(Frame frame, IKernelSystemProvider provider)
        {
            return provider.GetFrame(frame.X, frame.Y, frame.Z, frame.A, frame.B, frame.C);
        }

        /// <summary>
        /// Both arrays need at least six entries, and the result always has exactly six. A value
        /// counts as negative at or below -1e-7. When that sign test disagrees with turns[i], the
        /// value is shifted by 360 toward the other sign. For example, -90 with turns false gives
        /// 270, and 90 with turns true gives -270.
        /// </summary>
        public static double[] CorrectByTurn(
            double[] result,
            bool[] turns
            )
        {
            double[] correctResult = new double[6];
            for (int i = 0; i < 6; i++)
            {
                if ((result[i] <= -0.0000001) != turns[i])
                {
                    if (result[i] <= -0.0000001)
                    { correctResult[i] = result[i] + 360; }
                    else
                    { correctResult[i] = result[i] - 360; }
                }
                else
                { correctResult[i] = result[i]; }
            }
            return correctResult;
        }
    }
}
