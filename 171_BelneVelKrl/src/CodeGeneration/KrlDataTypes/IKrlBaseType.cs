/*
 * Untyped get and set of a KRL value, boxed as object.
 */
namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public interface IKrlBaseType
    {
        object GetValue();
        void SetValue(object newValue);
    }
}
