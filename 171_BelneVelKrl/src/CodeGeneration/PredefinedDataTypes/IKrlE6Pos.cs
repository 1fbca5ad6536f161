/*
 * Extends a position with six external axis values, E1 to E6, one more than IKrlE6Axis declares.
 */
namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
    public interface IKrlE6Pos : IKrlPos
    {
        double E1 { get; set; }

        double E2 { get; set; }

        double E3 { get; set; }

        double E4 { get; set; }

        double E5 { get; set; }
         double E6 { get; set; }
    }
}
