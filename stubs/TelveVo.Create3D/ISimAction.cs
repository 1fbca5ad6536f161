// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>An action of a component (e.g. a signal reaction).</summary>
    public partial interface ISimAction : INamed
    {
    }
}
