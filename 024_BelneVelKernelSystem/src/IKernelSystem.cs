/*
 * Factory contract for frames, base frames, vectors, Euler angles, orientations, axis and
 * Cartesian positions, robots and transformations; PositionTransformation uses it to create its
 * robot and its result positions.
 */
namespace BelneVel.KernelSystem
{
  using Mada;
  using Math;
  using Trafo;

  public interface IKernelSystem
  {
    IAxisPosition CreateAxisPosition(double a1, double a2, double a3, double a4, double a5, double a6);

    IEulerZYX CreateEuler(double a, double b, double c);

    IEulerZYX CreateEuler();

    IFrame CreateFrame(double x, double y, double z, double a, double b, double c);

    IBaseFrame CreateBaseFrame(double x, double y, double z, double a, double b, double c);

    IOrientation CreateOrientation(double a, double b, double c);

    /// <summary>
    /// Both overloads take the six pose values and a status, and this one also takes turn;
    /// PositionTransformation passes the source position's Status and Turn through this one.
    /// </summary>
    ICartesianPosition CreatePosition(double x, double y, double z, double a, double b, double c, int status, int turn);

    ICartesianPosition CreatePosition(double x, double y, double z, double a, double b, double c, int status);

    IRobot CreateRobot();

    ITransformations CreateTransformation(IRobot robot);

    IVector3 CreateVector(double x, double y, double z);

    IVector3 CreateVector();
  }
}
