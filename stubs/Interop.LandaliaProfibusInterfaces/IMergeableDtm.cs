// Stand-in for the Interop.LandaliaProfibusInterfaces COM type library (interop of a fieldbus DTM of another maker, not installed here): only the members this code calls.
namespace Interop.LandaliaProfibusInterfaces
{
    /// <summary>A PROFIBUS DTM whose configuration can be compared with and taken over from another one.</summary>
    public interface IMergeableDtm
    {
        bool HasSameConfig(IMergeableDtm other);

        bool Transfer(IMergeableDtm source);

        /// <summary>The differences as an object array of <see cref="IDifferenceInformation"/>.</summary>
        object GetDifferences(IMergeableDtm other);
    }
}
