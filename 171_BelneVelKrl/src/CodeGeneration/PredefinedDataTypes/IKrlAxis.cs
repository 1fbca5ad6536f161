/*
 * Axis movement value made of six doubles, A1 to A6, which can also be set together through
 * SetValues.
 */
namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
    public interface IKrlAxis : IKrlPredefinedMovementType
    {
         double A1 { get; set; }

         double A2 { get; set; }

         double A3 { get; set; }

         double A4 { get; set; }

         double A5 { get; set; }

         double A6 { get; set; }
    }
}
