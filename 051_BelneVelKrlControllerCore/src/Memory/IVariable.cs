/*
 * A variable read from memory: its identifier, whether it holds a value, and that value as an
 * untyped object.
 */
namespace BelneVel.KrlController.Core.Memory
{
    public interface IVariable
    {
        VariableIdentifier Identifier { get; }

        VariableState State { get; }

        object Value { get; }
    }
}
