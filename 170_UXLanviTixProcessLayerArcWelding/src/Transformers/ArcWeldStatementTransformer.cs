/*
 * Exports one transformer for both directions between the arc-weld statement model and KRL. It
 * relies on the scope-to-fold base, with the fold name ARCWELDSTATEMENT and priority 100.
 */
namespace UX.LanviTix.ProcessLayer.ArcWelding.Transformers
{
    using System.ComponentModel.Composition;

    using global::LanviTix.ProgrammingCore.Transformation.KrlToModel;
    using global::LanviTix.ProgrammingCore.Transformation.ModelToKrl;

    using UX.LanviTix.ProcessLayer.ArcWelding.ProgramEditorEnhancements;
    using UX.LanviTix.ProcessLayer.Common.General.Transformers;

    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class ArcWeldStatementTransformer : ScopeToFoldTransformerBase<ArcWeldStatement>
    {
        public override int Priority => 100;

        public override string StatementName => "ARCWELDSTATEMENT";
    }
}
