// Stand-in for the 3D host ribbon UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Ribbon
{
    public partial class AddOnSetting
    {
        public string Title { get; set; }

        public string Description { get; set; }
    }
}
