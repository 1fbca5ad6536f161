using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;

namespace LanviTix.Programming.Statements.Transformation
{
    /// <summary>
    /// Transformer for <see cref="SetBaseDataStatement" />.
    /// </summary>
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class SetBaseDataStatementTransformer : SetToolBaseDataStatementTransformerBase<SetBaseDataStatement>
    {
    }
}
