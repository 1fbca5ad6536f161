/*
 * Registers a shared ribbon group under a fixed identifier, with a localized header and the
 * controller icon, and passes the localization service on to RibbonGroupBase.
 */
using LanviTix.Programming.Icons;
using LanviTix.Programming.Properties;
using System.ComponentModel.Composition;
using TelveVo.Create3D;
using TelveVo.UX.Ribbon;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Commands
{
    [Export(typeof(IRibbonGroup))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ConfigurationRibbonGroup : RibbonGroupBase
    {
        /// <summary>
        /// Other ribbon parts can refer to this group by this identifier.
        /// </summary>
        public override string Id => "WoVConfiguration";

        public override string Header => Resources.Configuration;

        public override string Icon => IconNames.ControllerIcon;

        [ImportingConstructor]
        public ConfigurationRibbonGroup([Import] ILocalizationService localizationService)
            : base(localizationService)
        {
        }
    }
}
