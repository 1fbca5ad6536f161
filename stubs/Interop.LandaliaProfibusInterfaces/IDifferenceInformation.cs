// Stand-in for the Interop.LandaliaProfibusInterfaces COM type library (interop of a fieldbus DTM of another maker, not installed here): only the members this code calls.
namespace Interop.LandaliaProfibusInterfaces
{
    /// <summary>One difference reported by a PROFIBUS DTM, with its child differences.</summary>
    public interface IDifferenceInformation
    {
        DiffType DiffType();

        string OldValue();

        string NewValue();

        IDifferenceInformation[] Children();
    }
}
