/*
 * Factory that hands out the managed types behind the kernel interfaces: robots, vectors,
 * orientations, frames, base frames, Cartesian and axis positions, ZYX Euler angles and
 * transformations. Every method is virtual, so a subclass can swap in its own type for any one
 * kind of object. CreateFrame and CreateBaseFrame get their parts through CreateOrientation and
 * CreateVector, so overriding those two also changes what both frame methods build. Callers only
 * see interface types, but Transformations casts the robot, base frame and tool it receives back
 * to the concrete Robot, BaseFrame and Frame, so those objects must come from this factory or a
 * subclass that keeps those types.
 */
using System;
using BelneVel.KernelSystem;
using BelneVel.ManagedKernelSystem.Mada;
using BelneVel.ManagedKernelSystem.Math;
using BelneVel.ManagedKernelSystem.Trafo;
using KernelMath = BelneVel.KernelSystem.Math;
using KernelMada = BelneVel.KernelSystem.Mada;
using KernelTrafo = BelneVel.KernelSystem.Trafo;

namespace BelneVel.ManagedKernelSystem
{
    public class KernelSystem : IKernelSystem
    {
        public KernelSystem() { }

        public virtual KernelMada.IRobot CreateRobot()
        {
            return new Robot();
        }

        public virtual KernelMath.IVector3 CreateVector(double x, double y, double z)
        {
            return new Vector3(x, y, z);
        }

        public virtual KernelMath.IVector3 CreateVector()
        {
            return new Vector3();
        }

        public virtual KernelMath.IOrientation CreateOrientation(double a, double b, double c)
        {
            return new Orientation(a, b, c);
        }

        /// <summary>
        /// The orientation comes from a, b, c and the translation from x, y, z, each built through
        /// the virtual factory methods, with the orientation made first.
        /// </summary>
        public virtual KernelMath.IFrame CreateFrame(double x, double y, double z, double a, double b, double c)
        {
            KernelMath.IOrientation orientation = CreateOrientation(a, b, c);
            KernelMath.IVector3 vector = CreateVector(x, y, z);

            return new Frame(orientation, vector);
        }

        /// <summary>
        /// This builds the same parts as CreateFrame, then wraps a fresh Frame in a BaseFrame
        /// instead of calling CreateFrame, so an override of CreateFrame does not reach base
        /// frames.
        /// </summary>
        public virtual KernelMath.IBaseFrame CreateBaseFrame(double x, double y, double z, double a, double b, double c)
        {
            KernelMath.IOrientation orientation = CreateOrientation(a, b, c);
            KernelMath.IVector3 vector = CreateVector(x, y, z);

            return new BaseFrame(new Frame(orientation, vector));
        }

        public virtual KernelMada.ICartesianPosition CreatePosition(double x, double y, double z, double a, double b, double c, int status)
        {
            return new CartesianPosition(x, y, z, a, b, c, status);
        }

        /// <summary>
        /// This is the same as the seven-argument overload but also passes turn on to
        /// CartesianPosition.
        /// </summary>
        public virtual KernelMada.ICartesianPosition CreatePosition(
            double x,
            double y,
            double z,
            double a,
            double b,
            double c,
            int status,
            int turn)
        {
            return new CartesianPosition(x, y, z, a, b, c, status, turn);
        }

        public virtual KernelMath.IEulerZYX CreateEuler()
        {
            return new EulerZYX();
        }

        public virtual KernelMath.IEulerZYX CreateEuler(double a, double b, double c)
        {
            return new EulerZYX(a, b, c);
        }

        /// <summary>
        /// The Transformations constructor casts robot to the concrete Robot, which throws
        /// InvalidCastException for other implementations. It throws InvalidOperationException when
        /// the kernel's configuration call returns -1 or -4.
        /// </summary>
        public virtual KernelTrafo.ITransformations CreateTransformation(KernelMada.IRobot robot)
        {
            return new Transformations(robot);
        }

        public virtual KernelMada.IAxisPosition CreateAxisPosition(double a1, double a2, double a3, double a4, double a5, double a6)
        {
            return new AxisPosition(a1, a2, a3, a4, a5, a6);
        }
    }
}
