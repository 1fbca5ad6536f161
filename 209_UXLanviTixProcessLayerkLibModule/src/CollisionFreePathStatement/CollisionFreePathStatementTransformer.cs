/*
 * Writes a collision free path statement as a KRL fold: an opening ;FOLD line carrying the display
 * name, then the child statements in order, then ;ENDFOLD. With the constant name, the output
 * begins with ;FOLD Collision Free Path. A blank name would give a bare ;FOLD.
 */
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using BelneVel.Krl2.Contracts;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.kLibModules.CollisionFreePathStatement
{
    using System.Linq;
    using global::LanviTix.ProgrammingCore.Transformation;
    using global::LanviTix.Programming.Statements;

    [System.ComponentModel.Composition.Export(typeof(ILanviTixStatementToKrlTransformer))]
    [System.ComponentModel.Composition.Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class CollisionFreePathStatementTransformer : StatementTransformer<CollisionFreePathStatement, IKrlFold>
    {
        public override int Priority
        {
            get
            {
                return -1;
            }
        }

        public override void TransformToKrl(CollisionFreePathStatement statement, ILanviTixStatementTransformationContext context)
        {
            // If either argument is null, nothing is written at all, so no partial fold appears in
            // the output.
            if (context == null || statement == null)
                return;

            context.AppendLine(string.IsNullOrWhiteSpace(statement.DisplayName)
                    ? ";FOLD"
                    : $";FOLD {statement.DisplayName}");
            context.TransformAndAppendLine(statement.Statements);
            // Append rather than AppendLine leaves any line break after ;ENDFOLD to the
            // surrounding output.
            context.Append(";ENDFOLD");
        }


        public override void TransformToSimStatement(IKrlFold statement, IKrlToLanviTixTransformationContext context)
        {
        }
    }
}
