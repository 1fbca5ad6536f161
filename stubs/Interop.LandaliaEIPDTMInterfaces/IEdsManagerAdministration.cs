// Stand-in for the Interop.LandaliaEIPDTMInterfaces COM type library (interop of a fieldbus DTM of another maker, not installed here): only the members this code calls.
namespace Interop.LandaliaEIPDTMInterfaces
{
    public interface IEdsManagerAdministration
    {
        void BeginWork();

        void EndWork();
    }
}
