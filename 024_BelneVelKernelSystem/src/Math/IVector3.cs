/*
 * Three-component vector read through X, Y, Z or through an int indexer that is also writable.
 */
namespace BelneVel.KernelSystem.Math
{
  using System;

  public interface IVector3
  {
    double X { get; }
    double Y { get; }
    double Z { get; }

    double this[int index] { get; set; }
  }
}
