/*
 * Frame movement value made of six doubles, X, Y, Z, A, B and C, which can also be set through
 * SetValues.
 */
namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
    public interface IKrlFrame : IKrlPredefinedMovementType
    {
        double X { get; set; }

        double Y { get; set; }

        double Z { get; set; }

        double A { get; set; }

        double B { get; set; }

        double C { get; set; }
    }
}
