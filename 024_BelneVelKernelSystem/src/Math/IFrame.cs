/*
 * Pose with position and orientation; Invert returns nothing, Multiply returns the product, and
 * operand order matters to callers.
 */
namespace BelneVel.KernelSystem.Math
{
  public interface IFrame
  {
    void Invert();
    IFrame Multiply(IFrame frame);
    
    IVector3 Position { get; }
    IOrientation Orientation { get; }
    double X { get; }
    double Y { get; }
    double Z { get; }
    double A { get; }
    double B { get; }
    double C { get; }

    IFrame Clone();
  }
}
