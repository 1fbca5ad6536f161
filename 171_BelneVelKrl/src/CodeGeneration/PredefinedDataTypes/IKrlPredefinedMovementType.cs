/*
 * Movement value that can be assigned in one call from a variable-length list of doubles.
 */
namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
    public interface IKrlPredefinedMovementType
    {
        void SetValues(params double[] values);
    }
}
