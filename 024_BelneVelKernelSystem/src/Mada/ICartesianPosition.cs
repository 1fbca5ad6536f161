/*
 * Cartesian pose with X, Y, Z, A, B, C, status and turn, nullable E1 to E6 values and an
 * index-keyed external axis dictionary; PositionTransformation copies E1 to E6 between positions.
 */
namespace BelneVel.KernelSystem.Mada
{
  using System.Collections.Generic;
  using Math;

  public interface ICartesianPosition
  {
    double A { get; set; }
    double B { get; set; }
    double C { get; set; }
    double? E1 { get; set; }
    double? E2 { get; set; }
    double? E3 { get; set; }
    double? E4 { get; set; }
    double? E5 { get; set; }
    double? E6 { get; set; }
    Dictionary<int, double> ExternalAxisPositions { get; }
    IFrame Position { get; set; }
    int Status { get; set; }
    int Turn { get; set; }
    double X { get; set; }
    double Y { get; set; }
    double Z { get; set; }

    ICartesianPosition Clone();
    double GetExternalAxisValue(int index);
    void SetExternalAxisValue(int index, double value);
  }
}
