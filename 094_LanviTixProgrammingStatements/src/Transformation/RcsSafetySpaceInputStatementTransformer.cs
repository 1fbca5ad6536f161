/*
 * Converts between RCS safety space input statements and KRL comment lines. A line is claimed when
 * its comment starts with @RCS_SAFETY_SPACE, and reading parses that comment with
 * RcsSafetySpaceInputStatement.TryParse. Writing puts the KRL comment character in front of the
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
    public class RcsSafetySpaceInputStatementTransformer : StatementTransformer<RcsSafetySpaceInputStatement, IKrlEmptyLine>
    {
        private const char KrlCommentPrefix = ';';

        public override int Priority => 500;

        public override int GetStatementTransformationCount(ITransformationPreparationContext context)
        {
            // if a safety space statement is found in the statement we add the first one found
            var emptyline = context.PrimaryStatement as IKrlEmptyLine;

            if (emptyline == null)
                return 0;

            var comment = emptyline.Comment?.TrimStart();

            if (comment == null)
                return 0;

            // No separator is required after the marker, so any comment that begins with these
            // characters is claimed, whatever follows them; letter case is ignored.
            if (comment.StartsWith($"@RCS_SAFETY_SPACE", StringComparison.OrdinalIgnoreCase))
                return 1;

            return 0;
        }

        public override void TransformToKrl(RcsSafetySpaceInputStatement statement, ILanviTixStatementTransformationContext context)
        {
            // The ';' makes the line a KRL comment; everything after it comes from CreateKrlCode.
            context.Append($"{KrlCommentPrefix}{statement.CreateKrlCode()}");
        }

        public override void TransformToSimStatement(IKrlEmptyLine statement, IKrlToLanviTixTransformationContext context)
        {
            string obstacle;
            int spaceNumber;
            bool inputvalue;
            bool motionRelated;

            // Parsing happens before AddStatement, so a claimed comment that fails TryParse adds
            // nothing to the model.
            if (!RcsSafetySpaceInputStatement.TryParse(statement.Comment, out obstacle, out spaceNumber, out inputvalue, out motionRelated))
                return;

            var newStatement = context.AddStatement<RcsSafetySpaceInputStatement>();

            // The parsed obstacle name is stored as the statement's component name.
            newStatement.ComponentName = obstacle;
            newStatement.MotionRelated = motionRelated;
            newStatement.SpaceNumber = spaceNumber;
            newStatement.InputValue = inputvalue;            
        }
    }
}
