/*
 * Gives an enumeration value as its Value string.
 */
namespace BelneVel.KrlController.Core.Memory
{
    public interface IEnumValue
    {
        string Value { get; }
    }
}
