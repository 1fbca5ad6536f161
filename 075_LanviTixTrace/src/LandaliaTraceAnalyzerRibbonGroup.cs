/*
 * Exports a shared ribbon group with the id "VcTraceAnalyzerPlugin", a localized header and an
 * empty icon.
 */
using System.ComponentModel.Composition;
using TelveVo.Create3D;
using TelveVo.UX.Ribbon;

namespace LanviTix.Trace
{
    [Export(typeof(TelveVo.UX.Shared.IRibbonGroup))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LandaliaTraceAnalyzerRibbonGroup : RibbonGroupBase
    {
        public override string Icon { get; } = string.Empty;

        [ImportingConstructor]
        public LandaliaTraceAnalyzerRibbonGroup([Import] ILocalizationService localizationService) : base(localizationService)
        {
        }

        public override string Header
        {
            get
            {
                return Landalia.Trace.Ui.Properties.Resources.ribbon_group_name;
            }
        }

        public override string Id
        {
            get
            {
                // Equals the last segment of the "VcTabTeach/VcTraceAnalyzerPlugin" path that both
                // commands register under.
                return "VcTraceAnalyzerPlugin";
            }
        }
    } 
}
