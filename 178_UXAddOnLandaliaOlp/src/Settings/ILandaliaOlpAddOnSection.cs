/*
 * Configuration section contract exposing the element that stores the add-on's enabled flag.
 */
namespace UXAddOn.Landalia.Olp.Settings
{
    using TelveVo.Create3D;
    public interface ILandaliaOlpAddOnSection : ISection
    {
        LandaliaOlpAddOnConfigElement LandaliaOlpAddOnElement { get; set; }
    }
}
