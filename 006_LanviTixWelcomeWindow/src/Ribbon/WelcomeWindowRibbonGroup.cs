/*
 * Registers a ribbon group for the welcome window through a MEF export. The host supplies the
 * localization service, which is handed to the base class. The group shows a localized header and
 * uses its class name as Id.
 */
using System.ComponentModel.Composition;
using LanviTix.WelcomeWindow.Icons;
using LanviTix.WelcomeWindow.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Ribbon;
using TelveVo.UX.Shared;

namespace LanviTix.WelcomeWindow.Ribbon
{
    [Export(typeof(IRibbonGroup))]
    internal class WelcomeWindowRibbonGroup : RibbonGroupBase
    {
        [ImportingConstructor]
        public WelcomeWindowRibbonGroup([Import] ILocalizationService localizationService)
            : base(localizationService)
        {
        }

        public override string Header => Resources.WelcomeWindowRibbonGroupHeader;
        public override string Id => nameof(WelcomeWindowRibbonGroup);
        public override string Icon { get; }
    }
}
