// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A layout item holding a folder that is packed into the saved layout.</summary>
    public interface ILayoutPackFolder : ILayoutItem
    {
        bool IsPersistent { get; set; }

        IPackFolder PackFolder { get; }
    }
}
