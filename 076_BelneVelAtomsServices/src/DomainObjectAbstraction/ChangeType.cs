/*
 * Change kinds numbered 0 to 5. Property, Add, Remove and GlobalSelect share values with Changed,
 * Added, Removed and SelectionChanged, so ToString may return either name for such a value.
 */
namespace BelneVel.AtomsServices.DomainObjectAbstraction
{
    public enum ChangeType
    {
        Changed,
        Removed,
        Added,
        Moved,
        SelectionChanged,
        DomainReference,
        // Names used by the MadaConfig code.
        Property = Changed,
        Add = Added,
        Remove = Removed,
        GlobalSelect = SelectionChanged
    }
}
