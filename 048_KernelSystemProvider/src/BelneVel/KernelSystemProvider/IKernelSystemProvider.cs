#define ERROR_CLASS_AS_STATIC

namespace BelneVel.KernelSystemProvider
{
    using BelneVel.KernelSystemWrapper.Mada;
    using BelneVel.KernelSystemWrapper.Math;
    using BelneVel.KernelSystemWrapper.Spline;
    using BelneVel.KernelSystemWrapper.Trafo;

#if ERROR_CLASS_AS_STATIC
    /// <summary>
    /// Kernel System Provider.
    /// </summary>
    public interface IKernelSystemProvider
    {
        IEulerZYX GetEuler();

        IEulerZYX GetEuler(double x, double y, double z);

        IEulerZYX GetEuler(IOrientation orientation);

        IFrame GetFrame();

        IFrame GetFrame(IOrientation orientation, IVector3 vector);

        IFrame GetFrame(double x, double y, double z, double a, double b, double c);

        string GetKernelSystemVersion();

        string GetLicenseKey();

        BelneVel.KernelSystemWrapper.Mada.Load GetLoad(
          double mass, IFrame centerOfMass, IVector3 inertia);

        IOrientation GetOri();

        IOrientation GetOri(IEulerZYX euler);

        IOrientation GetOri(double a, double b, double c);

        IRobot GetRobot();

        IRobotExtended2 GetRobotExtended2();

        IRobot GetRobot(string madaDir, string configDir, string motorDir);

        ISplineInterpolator GetSplineInterpolator(
          IRobot robot,
          double[] tcp,
          double[] baseFrame);

        ITransformations GetTransformations(IRobot robot);

        IVector3 GetVector();

        IVector3 GetVector(double x, double y, double z);
    }
#endif
}
