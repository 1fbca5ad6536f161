// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>One entry of the host's allowed-values list: the shown key and its value.</summary>
    public partial class PropertyAllowedValueModel
    {
        public string Key { get; set; }

        public object Value { get; set; }

        public string Tooltip { get; set; }
    }
}
