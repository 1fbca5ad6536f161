/*
 * Converts an IF statement between the LanviTix statement model and KRL text in both directions.
 * The class is exported once for each direction through MEF. TransformToKrl writes the IF header,
 * the then-branch, an optional ELSE branch and ENDIF. TransformToSimStatement rebuilds the model
 * from a parsed KRL IF. Both directions share the comment keys "ElseComment" and "EndIfComment",
 * so comments on the ELSE and ENDIF lines survive a round trip.
 */
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

using TelveVo.Create3D;

namespace LanviTix.Programming.Statements.Transformation
{
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class IfStatementTransformer : StatementTransformer<IfStatement, IKrlIf>
    {
        public override int Priority => -1;

        public override void TransformToKrl(IfStatement statement, ILanviTixStatementTransformationContext context)
        {
            context.Append("IF ");
            context.Append(statement.Condition);
            context.Append(" THEN");
            context.AppendLine(GetComment(statement, context));
            // Each nested statement goes through whichever transformer the context picks for it,
            // so nested blocks are handled recursively.
            context.TransformAndAppendLine(statement.ThenScope.Statements);

            if (statement.ElseScope != null && statement.ElseScope.IsValid)
            {
                context.Append("ELSE");
                context.AppendLine(GetComment(statement, context, "ElseComment"));
                context.TransformAndAppendLine(statement.ElseScope.Statements);
            }
            else if (!string.IsNullOrEmpty(statement.GetComment("ElseComment")))
            {
                // An ELSE line with no body is still written when only an else comment exists, so
                // a commented empty ELSE is not lost.
                context.Append("ELSE");
                context.AppendLine(GetComment(statement, context, "ElseComment"));
            }

            context.Append("ENDIF");
            context.Append(GetComment(statement, context, "EndIfComment"));
        }

        public override void TransformToSimStatement(IKrlIf statement, IKrlToLanviTixTransformationContext context)
        {
            var lanvitixif = context.AddStatement<IfStatement>();
            lanvitixif.Condition = statement.Expression.ToKrl();
            lanvitixif.SetComment(statement.Comment);

            if (statement.Then.Statements.Any())
            {
                context.Transform(statement.Then.Statements, lanvitixif.ThenScope);
            }

            if (statement.Else != null)
            {
                // The else scope is created even when the parsed ELSE holds no statements, which
                // keeps an empty ELSE in the model.
                lanvitixif.EnsureElseScope();
                lanvitixif.SetComment(statement.Else.Comment, "ElseComment");

                if(statement.Else.Statements.Any())
                {
                    context.Transform(statement.Else.Statements, lanvitixif.ElseScope);
                }
            }
            else
            {
                lanvitixif.RemoveElseScope();
            }

            // When the parsed IF has no ENDIF part, the null-conditional passes a null comment.
            lanvitixif.SetComment(statement.EndIf?.Comment, "EndIfComment");
        }
    }
}
