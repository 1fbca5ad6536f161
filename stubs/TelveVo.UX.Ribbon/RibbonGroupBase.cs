// Stand-in for the 3D host ribbon API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace TelveVo.UX.Ribbon
{
    /// <summary>A group of the host ribbon; action items whose site path names the group's Id are placed in it.</summary>
    public abstract class RibbonGroupBase : IRibbonGroup
    {
        protected RibbonGroupBase(ILocalizationService localizationService)
        {
        }

        public abstract string Icon { get; }
        public abstract string Header { get; }
        public abstract string Id { get; }
    }
}
