/*
 * Converts between Python call statements and KRL comment lines, in both directions.
 * GetStatementTransformationCount claims an empty KRL line whose comment begins with an @PYTHON or
 * @PYTHON_C marker. TransformToSimStatement then reads that comment through
 * PythonStatement.TryParse. TransformToKrl writes the statement back as a ';@PYTHON' comment line,
 * and its two private helpers choose the marker suffix and the optional CONT word from
 * MotionRelated.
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
    /// <summary>
    /// Transformer for <see cref="PythonStatement" />
    /// </summary>
    [Export(typeof(ILanviTixStatementToKrlTransformer))]
    [Export(typeof(IKrlToLanviTixStatementTransformer))]
    public class PythonStatementTransformer : StatementTransformer<PythonStatement, IKrlEmptyLine>
    {
        /// <inheritdoc />
        public override int Priority { get { return 500; } }

        /// <inheritdoc />
        public override int GetStatementTransformationCount(ITransformationPreparationContext context)
        {
            // if a python statement is found in the statement we add the first one found
            var emptyline = context.PrimaryStatement as IKrlEmptyLine;

            if (emptyline == null)
                return 0;

            var comment = emptyline.Comment?.TrimStart();

            if (comment == null)
                return 0;

            // Both markers must be followed by a space, so a bare '@PYTHON' or a comment such as
            // '@PYTHONX' gives 0; letter case is ignored.
            if (comment.StartsWith("@PYTHON ", StringComparison.OrdinalIgnoreCase))
                return 1;

            if (comment.StartsWith("@PYTHON_C ", StringComparison.OrdinalIgnoreCase))
                return 1;

            return 0;
        }
                
        /// <inheritdoc />
        public override void TransformToKrl(PythonStatement statement, ILanviTixStatementTransformationContext context)
        {
            // Without a component name nothing is appended, so such a statement produces no KRL
            // text at all.
            if (string.IsNullOrWhiteSpace(statement.ComponentName))
                return;

            // With ComponentName 'Gripper' and ScriptName 'open', MotionRelated true gives
            // ';@PYTHON_C Gripper/open' and false gives ';@PYTHON CONT Gripper/open'. A blank
            // script name drops the '/open' part.
            if (string.IsNullOrWhiteSpace(statement.ScriptName))
                context.Append($@";@PYTHON{GetCont(statement)} {GetMotionRelated(statement)}{statement.ComponentName}");
            else
                context.Append($@";@PYTHON{GetCont(statement)} {GetMotionRelated(statement)}{statement.ComponentName}/{statement.ScriptName}");
        }

        private string GetCont(PythonStatement statement)
        {
            if (!statement.MotionRelated)
                return string.Empty;

            return @"_C";
        }

        private string GetMotionRelated(PythonStatement statement)
        {
            if (statement.MotionRelated)
                return string.Empty;

            return @"CONT ";
        }

        /// <inheritdoc />
        public override void TransformToSimStatement(IKrlEmptyLine statement, IKrlToLanviTixTransformationContext context)
        {
            // The statement is added before parsing, so a comment that TryParse rejects still
            // leaves a PythonStatement with default property values.
            var simStatement = context.AddStatement<PythonStatement>();

            string componentName;
            string scriptName;
            bool motionRelated;

            if (PythonStatement.TryParse(statement.Comment, out componentName, out scriptName, out motionRelated))
            {
                simStatement.ComponentName = componentName;
                simStatement.ScriptName = scriptName;
                simStatement.MotionRelated = motionRelated;
            }
        }
    }
}
