/*
 * Imports a WAIT SEC form either from its parameters fold, which switches the form to numeric
 * mode, or from a WAIT SEC statement, which switches it to expression mode and copies the seconds
 * as KRL text and the comment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace Landalia.TechnologyCore.InlineForms
{
    public class WaitSecParameterImporter : DefaultKrlParameterImporter
    {
        public WaitSecParameterImporter([NotNull] IParameterContainer inlineForm)
            : base(inlineForm)
        {
        }

        protected override void ImportParameterFromParamsFold(IDictionary<string, string> parameterDictionary)
        {
            // Copies the fold's Time value into TimeExpression before the base import, so the
            // expression mirrors the stored seconds; forms without TimeExpression skip this.
            var param = InlineForm.GetParameter("TimeExpression");
            if (param != null)
            {
                if (parameterDictionary.TryGetValue("Time", out string seconds))
                {
                    param.Value = seconds;
                }
            }

            base.ImportParameterFromParamsFold(parameterDictionary);
            // Set after the base import, so numeric mode wins over any value the base import
            // wrote.
            InlineForm.GetParameter("UseInlineForm").Value = true;
        }

        protected override void ImportParametersFromCode(IKrlStatement[] statements)
        {
            base.ImportParametersFromCode(statements);
            // Only a WAIT SEC statement in first position is taken; otherwise only the base import
            // applies.
            if (statements.FirstOrDefault() is IKrlWaitSecStatement waitSecStatement)
            {
                ImportParameter(
                    waitSecStatement,
                    "UseInlineForm",
                    x => false
                );
                
                ImportParameter(
                    waitSecStatement,
                    "TimeExpression",
                    statement => statement.Seconds.ToKrl()
                );
                
                ImportParameter(
                    waitSecStatement,
                    "Comment",
                    statement => statement.Comment
                );
            }
        }

        /// <summary>
        /// Parameters the form lacks are skipped and their selector is never run.
        /// </summary>
        private void ImportParameter<TStatement, TValue>(
            TStatement statement,
            string parameterIdentifier,
            Func<TStatement, TValue> valueSelector
        )
        {
            var parameter = InlineForm.GetParameter(parameterIdentifier);
            if (parameter == null)
            {
                return;
            }

            parameter.Value = valueSelector(statement);
        }
    }
}
