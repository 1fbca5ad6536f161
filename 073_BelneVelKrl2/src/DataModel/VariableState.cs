/*
 * Tracks a variable's edit state: unmodified, changed, added or removed.
 */
namespace BelneVel.Krl2.DataModel
{
    internal enum VariableState
    {
        Unmodified = 0,
        Changed = 1,
        Added = 2,
        Removed = 3
    }
}
