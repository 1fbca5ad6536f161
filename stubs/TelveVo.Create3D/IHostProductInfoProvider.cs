// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Tells the host's product information.</summary>
    public interface IHostProductInfoProvider
    {
        HostProductInformation GetProductInformation();
    }
}
