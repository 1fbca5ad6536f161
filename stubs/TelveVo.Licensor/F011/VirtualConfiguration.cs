// Stand-in for the 3D host licensing API (the host program and its licence server are not available here): only the members this code calls.
namespace TelveVo.Licensor
{
    /// <summary>The licensed configuration of an installation.</summary>
    public class VirtualConfiguration
    {
        public VirtualProduct MainProduct { get; } = new VirtualProduct();
    }
}
