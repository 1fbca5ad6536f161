// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>The header of a page of the host's info view.</summary>
    public interface IHeaderModel : TelveVo.Create3D.IHeaderModel
    {
    }
}
