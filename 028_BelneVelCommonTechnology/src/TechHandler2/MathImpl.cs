using BelneVel.Common.Technology.MovementBasics.Structures;
using BelneVel.KernelSystem;
using BelneVel.KernelSystem.Trafo;

namespace BelneVel.Common.Technology.TechHandler2
{
    /// <summary>
    /// Position math of a handler: the inversion of a frame is computed here, forward and inverse
    /// transformation go to the kernel system's transformations of its robot, created on first use.
    /// </summary>
    public class MathImpl : Math
    {
        private IKernelSystem kernelSystem;

        private ITransformations transformations;

        private ITransformations Transformations
        {
            get
            {
                if (transformations == null)
                {
                    kernelSystem = KernelSystemFactory.CreateKernelSystem();
                    transformations = kernelSystem.CreateTransformation(kernelSystem.CreateRobot());
                }
                return transformations;
            }
        }

        public override PositionCartesianStructure Invert(PositionCartesianStructure pos)
        {
            // frame inverse: R^T and -R^T * t, with R = Rz(A) * Ry(B) * Rx(C) (angles in degrees)
            double a = pos.A * System.Math.PI / 180, b = pos.B * System.Math.PI / 180, c = pos.C * System.Math.PI / 180;
            double ca = System.Math.Cos(a), sa = System.Math.Sin(a), cb = System.Math.Cos(b), sb = System.Math.Sin(b), cc = System.Math.Cos(c), sc = System.Math.Sin(c);
            double[,] r =
            {
                { ca * cb, ca * sb * sc - sa * cc, ca * sb * cc + sa * sc },
                { sa * cb, sa * sb * sc + ca * cc, sa * sb * cc - ca * sc },
                { -sb, cb * sc, cb * cc }
            };
            var result = new PositionCartesianStructure(pos.Provider, false);
            result.X = -(r[0, 0] * pos.X + r[1, 0] * pos.Y + r[2, 0] * pos.Z);
            result.Y = -(r[0, 1] * pos.X + r[1, 1] * pos.Y + r[2, 1] * pos.Z);
            result.Z = -(r[0, 2] * pos.X + r[1, 2] * pos.Y + r[2, 2] * pos.Z);
            // angles of R^T: element (i,j) of R^T is r[j,i]
            double nb = System.Math.Asin(-r[0, 2]);
            result.A = System.Math.Atan2(r[0, 1], r[0, 0]) * 180 / System.Math.PI;
            result.B = nb * 180 / System.Math.PI;
            result.C = System.Math.Atan2(r[1, 2], r[2, 2]) * 180 / System.Math.PI;
            result.Status = pos.Status;
            result.Turn = pos.Turn;
            return result;
        }

        /// <summary>
        /// Robot axes A1..A6 and external axes E1..E6 go to the kernel; Turn bit i is set for a
        /// negative axis i+1. Null when the kernel finds no position.
        /// </summary>
        public override PositionCartesianStructure TransformForward(PositionJointStructure pos, PositionCartesianStructure baseFrame, PositionCartesianStructure toolFrame)
        {
            ITransformations trafo = Transformations;
            double[] axes = { pos.A1, pos.A2, pos.A3, pos.A4, pos.A5, pos.A6, pos.E1, pos.E2, pos.E3, pos.E4, pos.E5, pos.E6 };
            IForwardResult forward = trafo.TransformForward(axes, kernelSystem.CreateBaseFrame(baseFrame.X, baseFrame.Y, baseFrame.Z, baseFrame.A, baseFrame.B, baseFrame.C), Frame(toolFrame));
            if (forward == null)
                return null;
            var result = new PositionCartesianStructure(pos.Provider, false)
            {
                X = forward.Position.X, Y = forward.Position.Y, Z = forward.Position.Z,
                A = forward.Position.A, B = forward.Position.B, C = forward.Position.C,
                Status = forward.Status,
                E1 = pos.E1, E2 = pos.E2, E3 = pos.E3, E4 = pos.E4, E5 = pos.E5, E6 = pos.E6
            };
            for (int i = 0; i < 6; i++)
                if (axes[i] < 0)
                    result.Turn |= 1 << i;
            return result;
        }

        /// <summary>
        /// The kernel solves for the position's Status; an axis whose sign differs from its Turn bit
        /// is moved by 360 degrees. Null when the position cannot be reached.
        /// </summary>
        public override PositionJointStructure TransformInverse(PositionCartesianStructure pos, PositionCartesianStructure baseFrame, PositionCartesianStructure toolFrame)
        {
            ITransformations trafo = Transformations;
            double[] axes = trafo.TransformBackward(Frame(pos), new[] { pos.E1, pos.E2, pos.E3, pos.E4, pos.E5, pos.E6 }, pos.Status,
                kernelSystem.CreateBaseFrame(baseFrame.X, baseFrame.Y, baseFrame.Z, baseFrame.A, baseFrame.B, baseFrame.C), Frame(toolFrame));
            if (axes == null)
                return null;
            for (int i = 0; i < 6; i++)
                if ((axes[i] < 0) != ((pos.Turn & (1 << i)) != 0))
                    axes[i] += axes[i] < 0 ? 360 : -360;
            return new PositionJointStructure(pos.Provider, false)
            {
                A1 = axes[0], A2 = axes[1], A3 = axes[2], A4 = axes[3], A5 = axes[4], A6 = axes[5],
                E1 = pos.E1, E2 = pos.E2, E3 = pos.E3, E4 = pos.E4, E5 = pos.E5, E6 = pos.E6
            };
        }

        private BelneVel.KernelSystem.Math.IFrame Frame(PositionCartesianStructure frame)
        {
            return kernelSystem.CreateFrame(frame.X, frame.Y, frame.Z, frame.A, frame.B, frame.C);
        }
    }
}
