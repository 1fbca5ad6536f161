/*
 * Joint-space position with six required axis values A1 to A6 and six nullable values E1 to E6.
 */
namespace BelneVel.KernelSystem.Mada
{
  using Math;

  public interface IAxisPosition
  {
    double A1 { get; set; }
    double A2 { get; set; }
    double A3 { get; set; }
    double A4 { get; set; }
    double A5 { get; set; }
    double A6 { get; set; }
    double? E1 { get; set; }
    double? E2 { get; set; }
    double? E3 { get; set; }
    double? E4 { get; set; }
    double? E5 { get; set; }
    double? E6 { get; set; }
  }
}
