/*
 * Numeric KRL variable whose value is exposed boxed, as an object.
 */
namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
   public interface IKrlNumericType:IKrlVariable
    {
        object NumericValue { get; set; }
    }
}
