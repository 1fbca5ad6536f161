/*
 * Configuration section contract that exposes the process-layer add-on element.
 */
using TelveVo.Create3D;

namespace UXAddOn.ProcessLayer
{
    public interface IProcessLayerAddOnSection : ISection
    {
        ProcessLayerAddOnConfigElement ProcessLayerAddOnElement { get; set; }
    }
}
