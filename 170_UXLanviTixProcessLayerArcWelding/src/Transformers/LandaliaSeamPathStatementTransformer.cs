/*
 * Exports one transformer for both directions between the seam path statement model and KRL. It
 * relies on the scope-to-fold base, with the fold name SEAMPATH and priority 100.
 */
using System.ComponentModel.Composition;

using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;

using UX.LanviTix.ProcessLayer.ArcWelding.ProgramEditorEnhancements.LandaliaSeamPath;
using UX.LanviTix.ProcessLayer.Common.General.Transformers;

namespace UX.LanviTix.ProcessLayer.ArcWelding.Transformers
{
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class LandaliaSeamPathStatementTransformer : ScopeToFoldTransformerBase<LandaliaSeamPathStatement>
    {
        public override int Priority => 100;

        public override string StatementName => "SEAMPATH";
    }
}
