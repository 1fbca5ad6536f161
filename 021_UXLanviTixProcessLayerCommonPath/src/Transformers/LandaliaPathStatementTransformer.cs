/*
 * Registers, through MEF, a transformer that converts path statements to KRL and back. The work is
 * done by ScopeToFoldTransformerBase for LandaliaPathStatement; this class supplies only a
 * priority of 100 and the statement name "PATH".
 */
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using LanviTix.Utils;
using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.Common.General.Transformers;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement;

namespace UX.LanviTix.ProcessLayer.Common.Path.Transformers
{
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class LandaliaPathStatementTransformer : ScopeToFoldTransformerBase<LandaliaPathStatement>
    {
        public override int Priority => 100;

        public override string StatementName => "PATH";
    }
}
