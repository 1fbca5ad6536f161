/*
 * Rotation read through a two-index indexer, with Invert and MultiplyInverseOf operations.
 */
namespace BelneVel.KernelSystem.Math
{
  public interface IOrientation
  {
    void Invert();
    IOrientation MultiplyInverseOf(IOrientation ori);
    double this[int index1, int index2] { get; }
  }
}
