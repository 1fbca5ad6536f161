// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The host's product information (its program's assemblies and their versions).</summary>
    public static class ProductInfo
    {
        public static IHostProductInfoProvider Value { get; } = new HostProductInfoProvider();
    }
}
