/*
 * Variable of the KRL boolean type, holding a bool value.
 */
namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public interface IKrlBoolean : IKrlBaseTypeVariable<bool>
    {
    }
}
