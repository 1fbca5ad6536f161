/*
 * A configuration section that holds a WorkVisual add-on configuration object, which can be read
 * or replaced.
 */
using TelveVo.Create3D;

namespace LanviTix.WoVIntegration.Configuration
{
    public interface IWorkVisualAddOnConfigurationSection : ISection
    {
        WorkVisualAddOnConfiguration Configuration { get; set; }
    }
}
