using TelveVo.UX.Shared;

namespace UXAddOn.ArcWeld
{
    public interface IArcWeldAddOnSetting : IAddOnSetting
    {
    }
}
