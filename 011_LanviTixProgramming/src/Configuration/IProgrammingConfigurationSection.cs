/*
 * Configuration section that exposes the general and statements settings elements.
 */
using TelveVo.Create3D;

namespace LanviTix.Programming.Configuration
{
    public interface IProgrammingConfigurationSection : ISection
    {
        GeneralElement GeneralElement { get; set; }
        StatementsElement StatementsElement { get; set; }
    }
}
