/*
 * Extends the six-axis value with five external axis values, E1 to E5.
 */
namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
    public interface IKrlE6Axis : IKrlAxis
    {
         double E1 { get; set; }

         double E2 { get; set; }

         double E3 { get; set; }

         double E4 { get; set; }

         double E5 { get; set; }
    }
}
