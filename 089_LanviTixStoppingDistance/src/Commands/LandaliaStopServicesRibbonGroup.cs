using TelveVo.Create3D;

namespace LanviTix.StoppingDistance.Commands
{
    using System.ComponentModel.Composition;

    using LanviTix.StoppingDistance.Properties;

    using TelveVo.UX.Shared;
    using TelveVo.UX.Ribbon;

    /// <summary>
    /// Landalia stop services ribbon group.
    /// </summary>
    [Export(typeof(IRibbonGroup))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LandaliaStopServicesRibbonGroup
        : RibbonGroupBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LandaliaStopServicesRibbonGroup"/> class.
        /// </summary>
        [ImportingConstructor]
        public LandaliaStopServicesRibbonGroup(
        [Import] ILocalizationService localizationService)
        : base(localizationService)
        {
        }

        /// <inheritdoc />
        public override string Header => Resources.LandaliaStoppingService;

        /// <inheritdoc />
        public override string Icon => LandaliaStopPanelCommand.LandaliaStopPanelIcon;

        /// <inheritdoc />
        public override string Id => "LandaliaStopServicesRibbon";
    }
}
