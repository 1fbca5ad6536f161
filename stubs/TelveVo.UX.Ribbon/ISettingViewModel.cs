// Stand-in for the 3D host ribbon UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Ribbon
{
    public interface ISettingViewModel
    {
        string Id { get; }
    }
}
