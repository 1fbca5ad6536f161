/*
 * Variable of the KRL char type, holding a char value.
 */
namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public interface IKrlCharClass : IKrlBaseTypeVariable<char>
    {
    }
}
