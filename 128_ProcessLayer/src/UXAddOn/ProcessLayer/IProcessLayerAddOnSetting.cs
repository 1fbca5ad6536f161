/*
 * Marker interface that adds no members to IAddOnSetting, used for process layer add-on settings.
 */
using TelveVo.UX.Shared;

namespace UXAddOn.ProcessLayer
{
    public interface IProcessLayerAddOnSetting : IAddOnSetting
    {
    }
}
