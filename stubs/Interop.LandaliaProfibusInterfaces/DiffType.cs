// Stand-in for the Interop.LandaliaProfibusInterfaces COM type library (interop of a fieldbus DTM of another maker, not installed here): only the members this code calls.
namespace Interop.LandaliaProfibusInterfaces
{
    public enum DiffType
    {
        Unchanged = 0,
        Changed = 1,
        Deleted = 2,
        Inserted = 3,
    }
}
