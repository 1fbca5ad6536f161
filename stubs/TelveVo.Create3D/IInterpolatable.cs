// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Marks a statement whose motion the host can interpolate for its path preview.</summary>
    public partial interface IInterpolatable
    {
    }
}
