/*
 * Tells whether a variable holds a value. Unvalued and Undefined alias Uninitialized, while Valid
 * and Defined alias Initialized.
 */
namespace BelneVel.KrlController.Core.Memory
{
    public enum VariableState
    {
        Uninitialized,
        Initialized,

        Unvalued = Uninitialized,
        Valid = Initialized,

        Defined = Initialized,
        Undefined = Uninitialized
    }
}
