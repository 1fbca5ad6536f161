/*
 * Imports the parameters of an inline form that sets $MOTION_MODE. From a params fold it copies
 * the MotionMode entry into MotionModeExpression and sets UseInlineForm to true. From code it
 * reads only the first statement; when that statement assigns $MOTION_MODE, it copies the
 * expression as KRL text and the comment, and sets UseInlineForm to false. CanImport is the public
 * test for such a statement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace Landalia.TechnologyCore.InlineForms
{
    public class MotionModeParameterImporter : DefaultKrlParameterImporter
    {
        public MotionModeParameterImporter([NotNull] IParameterContainer inlineForm) : base(inlineForm) { }

        protected override void ImportParameterFromParamsFold(IDictionary<string, string> parameterDictionary)
        {
            // The base import runs first. UseInlineForm is then set to true even when no
            // MotionMode entry exists, so the form must have that parameter.
            base.ImportParameterFromParamsFold(parameterDictionary);
            ICommandParameter motionModeExpressionParameter = InlineForm.GetParameter("MotionModeExpression");
            if (motionModeExpressionParameter != null && parameterDictionary.TryGetValue("MotionMode", out string motionMode))
            {
                motionModeExpressionParameter.Value = motionMode;
            }
            InlineForm.GetParameter("UseInlineForm").Value = true;
        }

        protected override void ImportParametersFromCode(IKrlStatement[] statements)
        {
            base.ImportParametersFromCode(statements);
            // Only the first statement is considered; an empty array yields null, which CanImport
            // rejects.
            var krlAssignment = statements.FirstOrDefault() as IKrlAssignment;
            if (!CanImport(statements.FirstOrDefault()))
            {
                return;
            }

            // A plain assignment imports with UseInlineForm false, the opposite of the fold path.
            ImportParameter<IKrlAssignment, bool>(krlAssignment, "UseInlineForm", x => false);
            ImportParameter<IKrlAssignment, string>(krlAssignment, "MotionModeExpression", statement => statement.Expression.ToKrl());
            ImportParameter<IKrlAssignment, string>(krlAssignment, "Comment", statement => statement.Comment);
        }

        /// <summary>
        /// Parameters the form lacks are skipped, and the selector is not evaluated for them.
        /// </summary>
        private void ImportParameter<TStatement, TValue>(TStatement statement, string parameterIdentifier, Func<TStatement, TValue> valueSelector)
        {
            ICommandParameter parameter = InlineForm.GetParameter(parameterIdentifier);
            if (parameter == null)
            {
                return;
            }

            parameter.Value = valueSelector(statement);
        }

        public static bool CanImport(IKrlStatement statement)
        {
            var assignment = statement as IKrlAssignment;
            // Because && short-circuits, the local function runs only after the null check, and
            // the name comparison ignores case.
            bool IsMotionModeIdentifier() => string.Equals(assignment.IdReference.Name, "$MOTION_MODE", StringComparison.OrdinalIgnoreCase);
            return assignment != null && IsMotionModeIdentifier();
        }
    }
}
