// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>One application context of the host, named by its id.</summary>
    public interface IApplicationContextItem
    {
        string Id { get; }
    }
}
