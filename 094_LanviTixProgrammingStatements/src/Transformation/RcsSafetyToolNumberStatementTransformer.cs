/*
 * Converts between RCS safety tool number statements and KRL comment lines. A line is claimed when
 * its comment starts with @RCS_SAFETY_TOOL, and reading parses that comment with
 * RcsSafetyToolNumberStatement.TryParse. Writing puts the KRL comment character in front of the
 * statement's own CreateKrlCode text.
 */
using System;
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using BelneVel.Krl2.Contracts;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements.Transformation
{
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class RcsSafetyToolNumberStatementTransformer : StatementTransformer<RcsSafetyToolNumberStatement, IKrlEmptyLine>
    {
        private const char KrlCommentPrefix = ';';

        public override int Priority => 500;

        public override int GetStatementTransformationCount(ITransformationPreparationContext context)
        {
            // if a safety tool statement is found in the statement we add the first one found
            var emptyline = context.PrimaryStatement as IKrlEmptyLine;

            if (emptyline == null)
                return 0;

            var comment = emptyline.Comment?.TrimStart();

            if (comment == null)
                return 0;

            // No separator is required after the marker, so any comment that begins with these
            // characters is claimed; letter case is ignored.
            if (comment.StartsWith($"@RCS_SAFETY_TOOL", StringComparison.OrdinalIgnoreCase))
                return 1;

            return 0;
        }

        public override void TransformToKrl(RcsSafetyToolNumberStatement statement, ILanviTixStatementTransformationContext context)
        {
            // The ';' makes the line a KRL comment; the rest comes from CreateKrlCode.
            context.Append($"{KrlCommentPrefix}{statement.CreateKrlCode()}");
        }

        public override void TransformToSimStatement(IKrlEmptyLine statement, IKrlToLanviTixTransformationContext context)
        {
            string obstacle;
            int toolNumber;
            bool motionRelated;

            // Parsing happens before AddStatement, so a claimed comment that fails TryParse adds
            // nothing to the model.
            if (!RcsSafetyToolNumberStatement.TryParse(statement.Comment, out obstacle, out toolNumber, out motionRelated))
                return;

            var newStatement = context.AddStatement<RcsSafetyToolNumberStatement>();

            // The parsed obstacle name becomes the statement's component name.
            newStatement.ComponentName = obstacle;
            newStatement.MotionRelated = motionRelated;
            newStatement.ToolNumber = toolNumber;           
        }
    }
}
