/*
 * Adds a ribbon group to the application's ribbon, exported as one shared MEF part and built with
 * the localization service that is handed to its base. Its header text, icon path data and
 * identifier are fixed strings.
 */
using System.ComponentModel.Composition;
using TelveVo.Create3D;
using TelveVo.UX.Ribbon;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.kLibModules.SettingsUi
{
    [Export(typeof(IRibbonGroup))] //needed for autodiscovery
    [PartCreationPolicy(CreationPolicy.Shared)]
    class KLibSettingsRibbon : RibbonGroupBase
    {
        [ImportingConstructor]
        public KLibSettingsRibbon([Import] ILocalizationService localizationService) : base(localizationService)
        {
        }

        /// <summary>
        /// The header is fixed text and is not looked up through the localization service.
        /// </summary>
        public override string Header => "kLibraries";
        public override string Icon => "M0,0v612h612V0H0z M572.564,383.705H420.75V229.5h151.814V383.705z M382.5,383.705h-153V229.5h153V383.705z\r\n                 M382.5,420.75v153h-153v-153H382.5z M38.25,229.5h153v154.186h-153V229.5z M229.5,191.25V39.455h153V191.25H229.5z\r\n                 M191.25,39.455V191.25h-153V39.455H191.25z M38.25,420.75h153v153h-153V420.75z M420.75,573.75v-153h151.814v153H420.75z\r\n                 M572.564,191.25H420.75V39.455h151.814V191.25z";
        public override string Id => "VcRibbonKLibraries";
    }
}
