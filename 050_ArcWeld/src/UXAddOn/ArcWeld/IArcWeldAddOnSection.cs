/*
 * Settings interface that adds the add-on's enabled element to the general section members.
 */
using TelveVo.Create3D;

namespace UXAddOn.ArcWeld
{
    public interface IArcWeldAddOnSection : ISection
    {
        ArcWeldAddOnConfigElement ArcWeldAddOnElement { get; set; }
    }
}
