/*
 * Finds six joint values that bring the tool to a requested frame by iterating the forward
 * transformation this object owns. Transform first measures the position error and weighted
 * orientation error. It then builds a finite-difference Jacobian and steps every axis by at most
 * 20 degrees, for up to 200 rounds. On success, the angles are wrapped into -180..180, corrected
 * by the turn flags and paired with the first six nodes. KinematicStatus tells the caller which
 * outcome occurred.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.AtomsServices.Interfaces.KinematicMachineServices;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.KinematicTransformations
{
    /// <summary>
    /// Built-in inverse for six-axis robots whose controller the kernel library does not handle:
    /// solves the built-in forward chain (<see cref="KinTransForwardSixAxisRobotWithoutMadas"/>)
    /// for the six axis values by damped least squares, starting from the posture the specifier
    /// (or the default one) names, and applies the specifier's turn flags to the result.
    /// </summary>
    internal class KinTransInverseSixAxisRobotWithoutMadas : IKinTransInverse
    {
        /// <summary>
        /// Bounds the loop. Reaching it without meeting both tolerances ends as Unreachable with an
        /// empty result.
        /// </summary>
        private const int MaxIterations = 200;
        /// <summary>
        /// Millimetres for the position error and radians for the orientation error, both checked
        /// by IsSolved.
        /// </summary>
        private const double PositionTolerance = 1.0E-4;
        private const double OrientationTolerance = 1.0E-7;
        /// <summary>mm an orientation error of one radian weighs in the solve.</summary>
        private const double OrientationWeight = 1000;

        private readonly IObjectStore objectStore;
        /// <summary>
        /// Holds the kinematic machine and is disposed together with this object.
        /// </summary>
        private readonly KinTransForwardSixAxisRobotWithoutMadas forward = new KinTransForwardSixAxisRobotWithoutMadas();

        public KinTransInverseSixAxisRobotWithoutMadas(IObjectStore objectStore)
        {
            this.objectStore = objectStore;
        }

        public bool NeedsMotionSpecifier => true;

        public bool GeneratesMotionSpecifier => false;

        public IMotionSpecifier GetDefaultMotionSpecifier()
        {
            // The same posture Transform falls back to when it gets no
            // MotionDescriptionSixAxisStatus.
            return new MotionDescriptionSixAxisStatus(2, 2);
        }

        public IMotionSpecifier GetMotionSpecifierFromDescription(IMotionDescriptor descriptor)
        {
            var actual = new MotionDescriptionSixAxisStatus();
            actual.InitializeFromDomainObject(descriptor);
            return actual;
        }

        public IKinematicMachine KinematicMachine
        {
            // Stored on the forward transformation, so both work on one machine. It must be set
            // before Transform, which reads its nodes.
            get { return forward.KinematicMachine; }
            set { forward.KinematicMachine = value; }
        }

        public IMotionSpecifier MotionSpecifier
        {
            // Always throws; GeneratesMotionSpecifier returns false to signal this.
            get { throw new NotSupportedException("This transformation does not generate a motion descriptor. That can be checked by getting the property generates motion descriptor."); }
        }

        /// <summary>
        /// Set by every Transform call to Ok, TooLittleParameter or Unreachable.
        /// </summary>
        public KinTransStatusInverse KinematicStatus { get; private set; }

        public Dictionary<IKinematicNode, double> Transform(Frame position, IFrameTcpBaseReference flange, Frame baseFrame, IMotionSpecifier description)
        {
            return Transform(position, MachineParameter.GetTcpFrame(flange), baseFrame, description);
        }

        public Dictionary<IKinematicNode, double> Transform(Frame position, Frame tool, Frame baseFrame, IMotionSpecifier description)
        {
            // Only the first six nodes take part; any further nodes get no value.
            List<IKinematicNode> nodes = KinematicMachine.KinematicNodes.Take(6).ToList();
            if (nodes.Count < 6)
            {
                KinematicStatus = KinTransStatusInverse.TooLittleParameter;
                return new Dictionary<IKinematicNode, double>();
            }

            // Any other specifier type, or null, falls back to the default posture.
            var posture = description as MotionDescriptionSixAxisStatus ?? new MotionDescriptionSixAxisStatus(2, 2);
            bool[] turns = { posture.TurnA1, posture.TurnA2, posture.TurnA3, posture.TurnA4, posture.TurnA5, posture.TurnA6 };

            // Start in the middle of the posture's quarter: each axis at +-45 degrees by its turn flag.
            double[] q = turns.Select(t => t ? -45.0 : 45.0).ToArray();
            // Difference reads only the first three entries; the target orientation comes from the
            // position frame itself.
            double[] target = ToVector(position);

            for (int iteration = 0; iteration < MaxIterations; iteration++)
            {
                Frame current = Forward(nodes, q, tool, baseFrame);
                double[] error = Difference(target, position, current);
                if (IsSolved(error))
                {
                    KinematicStatus = KinTransStatusInverse.Ok;
                    // Normalize runs first, so CorrectByTurn always gets angles within -180..180.
                    return Assign(nodes, KinTransHelper.CorrectByTurn(Normalize(q), turns));
                }

                double[,] jacobian = new double[6, 6];
                // Probe step in degrees, so each column is the pose change per degree of one axis.
                const double step = 1.0E-4;
                for (int j = 0; j < 6; j++)
                {
                    double[] qj = (double[])q.Clone();
                    qj[j] += step;
                    Frame movedFrame = Forward(nodes, qj, tool, baseFrame);
                    // Here the moved frame is the target and the current frame the start. The
                    // column therefore holds moved minus current, in the same units and weighting
                    // as the error.
                    double[] moved = Difference(ToVector(movedFrame), movedFrame, current);
                    for (int i = 0; i < 6; i++)
                        jacobian[i, j] = moved[i] / step;
                }

                // Lambda keeps the solve well-posed near postures where the Jacobian loses rank.
                double[] dq = SolveDamped(jacobian, error, 1.0E-3);
                for (int j = 0; j < 6; j++)
                    q[j] += Math.Max(-20, Math.Min(20, dq[j]));
            }

            KinematicStatus = KinTransStatusInverse.Unreachable;
            return new Dictionary<IKinematicNode, double>();
        }

        private Frame Forward(List<IKinematicNode> nodes, double[] q, Frame tool, Frame baseFrame)
        {
            var values = new Dictionary<IKinematicNode, double>();
            for (int i = 0; i < 6; i++)
                values[nodes[i]] = q[i];
            return forward.Transform(values, tool, baseFrame, null);
        }

        private static double[] ToVector(Frame frame)
        {
            return new[] { frame.X, frame.Y, frame.Z, 0.0, 0.0, 0.0 };
        }

        /// <summary>
        /// Position difference (mm) and the rotation from <paramref name="from"/> to
        /// <paramref name="to"/> as a weighted rotation vector.
        /// </summary>
        private static double[] Difference(double[] target, Frame to, Frame from)
        {
            double[,] rt = Rotation(to);
            double[,] rf = Rotation(from);
            // R = Rt * Rf^T
            double[,] r = new double[3, 3];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    for (int k = 0; k < 3; k++)
                        r[i, j] += rt[i, k] * rf[j, k];
            // The trace gives the cosine of the rotation angle. Clamping keeps Acos defined when
            // rounding pushes the value past 1.
            double cos = Math.Max(-1, Math.Min(1, (r[0, 0] + r[1, 1] + r[2, 2] - 1) / 2));
            double angle = Math.Acos(cos);
            // This skew part equals 2 sin(angle) times the unit axis, so scaling by angle / (2
            // sin) leaves angle times the axis.
            double[] axis = { r[2, 1] - r[1, 2], r[0, 2] - r[2, 0], r[1, 0] - r[0, 1] };
            double sin = Math.Sin(angle);
            // 0.5 is the limit of angle / (2 sin) as the angle goes to zero. Example: 90 degrees
            // about Z gives trace 1, angle pi/2, skew (0, 0, 2) and factor pi/4, so the
            // orientation part is (0, 0, 1571).
            double factor = Math.Abs(sin) < 1.0E-9 ? 0.5 : angle / (2 * sin);
            return new[]
            {
                target[0] - from.X, target[1] - from.Y, target[2] - from.Z,
                axis[0] * factor * OrientationWeight, axis[1] * factor * OrientationWeight, axis[2] * factor * OrientationWeight
            };
        }

        /// <summary>
        /// The frame's rotation matrix, its columns the images of the unit axes.
        /// </summary>
        private static double[,] Rotation(Frame frame)
        {
            Frame origin = new Frame(frame.X, frame.Y, frame.Z, frame.A, frame.B, frame.C);
            Frame[] units = { new Frame(1, 0, 0, 0, 0, 0), new Frame(0, 1, 0, 0, 0, 0), new Frame(0, 0, 1, 0, 0, 0) };
            double[,] r = new double[3, 3];
            for (int j = 0; j < 3; j++)
            {
                // The unit frames carry no rotation, so tip minus origin is the frame's rotation
                // applied to unit axis j, which gives column j.
                Frame tip = origin.Multiply(units[j]);
                r[0, j] = tip.X - origin.X;
                r[1, j] = tip.Y - origin.Y;
                r[2, j] = tip.Z - origin.Z;
            }
            return r;
        }

        private static bool IsSolved(double[] error)
        {
            double position = Math.Sqrt(error[0] * error[0] + error[1] * error[1] + error[2] * error[2]);
            // Dividing by the weight restores radians. Example: a position error of (3e-5, 4e-5,
            // 0) has length 5e-5 mm, and an orientation part of length 5e-5 gives 5e-8 rad, so
            // both pass.
            double orientation = Math.Sqrt(error[3] * error[3] + error[4] * error[4] + error[5] * error[5]) / OrientationWeight;
            return position < PositionTolerance && orientation < OrientationTolerance;
        }

        /// <summary>
        /// dq = J^T (J J^T + lambda^2 I)^-1 e
        /// </summary>
        private static double[] SolveDamped(double[,] j, double[] e, double lambda)
        {
            // a is J J^T plus lambda squared on the diagonal, which is symmetric and positive
            // definite for any lambda above zero.
            double[,] a = new double[6, 6];
            for (int r = 0; r < 6; r++)
                for (int c = 0; c < 6; c++)
                {
                    for (int k = 0; k < 6; k++)
                        a[r, c] += j[r, k] * j[c, k];
                    if (r == c)
                        a[r, c] += lambda * lambda;
                }
            // e is cloned because SolveLinear overwrites its right-hand side; a is local, so
            // overwriting it does no harm.
            double[] y = SolveLinear(a, (double[])e.Clone());
            double[] dq = new double[6];
            for (int c = 0; c < 6; c++)
                for (int r = 0; r < 6; r++)
                    dq[c] += j[r, c] * y[r];
            return dq;
        }

        /// <summary>
        /// Gaussian elimination with partial pivoting, followed by back substitution. Both a and b
        /// are changed in place.
        /// </summary>
        private static double[] SolveLinear(double[,] a, double[] b)
        {
            int n = b.Length;
            for (int p = 0; p < n; p++)
            {
                // Swaps up the row with the largest entry in column p, which keeps every
                // multiplier f at most 1 in size.
                int max = p;
                for (int i = p + 1; i < n; i++)
                    if (Math.Abs(a[i, p]) > Math.Abs(a[max, p]))
                        max = i;
                for (int k = 0; k < n; k++)
                {
                    double t = a[p, k]; a[p, k] = a[max, k]; a[max, k] = t;
                }
                double tb = b[p]; b[p] = b[max]; b[max] = tb;
                for (int i = p + 1; i < n; i++)
                {
                    double f = a[i, p] / a[p, p];
                    b[i] -= f * b[p];
                    for (int k = p; k < n; k++)
                        a[i, k] -= f * a[p, k];
                }
            }
            double[] x = new double[n];
            for (int i = n - 1; i >= 0; i--)
            {
                double sum = b[i];
                for (int k = i + 1; k < n; k++)
                    sum -= a[i, k] * x[k];
                x[i] = sum / a[i, i];
            }
            return x;
        }

        private static double[] Normalize(double[] q)
        {
            // IEEERemainder wraps into -180..180: 370 gives 10 and 190 gives -170.
            return q.Select(v => Math.IEEERemainder(v, 360)).ToArray();
        }

        private static Dictionary<IKinematicNode, double> Assign(List<IKinematicNode> nodes, double[] values)
        {
            var result = new Dictionary<IKinematicNode, double>();
            for (int i = 0; i < 6; i++)
                result.Add(nodes[i], values[i]);
            return result;
        }

        public void Dispose()
        {
            forward.Dispose();
        }
    }
}
