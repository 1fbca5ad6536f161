/*
 * Generates a timed pulse on a digital output. In inline form, the registered callbacks write the
 * fold line "PULSE n 'name' State=... Time=... sec". They also write the content: an optional
 * CONTINUE line followed by PULSE($OUT[n], state, time). When inline form is off,
 * GenerateFoldStructure builds PULSE(<io expr>, <state expr>, <time expr>) directly from the raw
 * expressions and appends a comment if one is set.
 */
using BelneVel.Krl2.Annotations;
using System;
using System.Collections.Generic;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class PulseCodeGenerator : ExtendableInlineFormCodeGenerator
    {
        public PulseCodeGenerator([NotNull] IDictionary<string, ICommandParameter> parameters)
            : base(parameters)
        {
            RegisterFoldTextCallback(GenerateFoldText);
            RegisterContentCallback(GenerateContent);
        }

        public PulseCodeGenerator()
            : this(ParameterBuilder.ForPulse().ToDictionary())
        { }

        private void GenerateContent(ICodeGenerationContext context)
        {
            // When CONT is set, CONTINUE is placed on its own line ahead of the pulse call.
            if (context.Parameters.GetIoCont())
            {
                using (var contExpression = context.CreateScope("continue"))
                {
                    contExpression.AppendInScope("keyword", "CONTINUE");
                    contExpression.AppendInScope("linebreak", Environment.NewLine);
                }
            }

            using (var assignment = context.CreateScope("assignment"))
            {
                int ioNumber = context.Parameters.GetIoNumber();
                // Upper-casing bool.ToString gives TRUE or FALSE; output 3, true, with time "0.5"
                // gives PULSE($OUT[3], TRUE, 0.5).
                string ioState = context.Parameters.GetIoState().ToString().ToUpperInvariant();
                string pulseTimeSec = context.Parameters.GetPulseTimeAsString();
                assignment.AppendInScope("function", $"PULSE($OUT[{ioNumber}], {ioState}, {pulseTimeSec})");
                assignment.AppendLine();
            }
        }

        private void GenerateFoldText(ICodeGenerationContext context)
        {
            int ioNumber = context.Parameters.GetIoNumber();
            string ioName = context.Parameters.GetIoName();
            bool ioState = context.Parameters.GetIoState();
            bool ioCont = context.Parameters.GetIoCont();
            string pulseTimeSec = context.Parameters.GetPulseTimeAsString();
            // The fold keeps the bool.ToString casing, for example "PULSE 3 'Lamp' State=True CONT
            // Time=0.5 sec", where " CONT" appears only when the flag is set.
            context.Append($"PULSE {ioNumber} '{ioName}' State={ioState}{(ioCont ? " CONT" : string.Empty)}" +
                $" Time={pulseTimeSec} sec");
            context.Append(" ");
        }

        protected override void GenerateFoldStructure(CodeGenerationScope rootScope)
        {
            // Inline form leaves the structure to the base class; the rest of the method builds
            // the expert form.
            if (ParameterDictionary.UseInlineForm())
            {
                base.GenerateFoldStructure(rootScope);
                return;
            }

            using (var keywordScope = rootScope.CreateScope("target"))
            {
                keywordScope.Append("keyword", "PULSE");
                keywordScope.Append("braceOpen", "(");
                keywordScope.Append("output", ParameterDictionary.GetIoExpression());
                // The separators are appended without a scope name, between the named output,
                // state and time parts.
                keywordScope.Append(", ");
                keywordScope.Append("state", ParameterDictionary.GetIoStateExpression());
                keywordScope.Append(", ");
                keywordScope.Append("time", ParameterDictionary.GetPulseTimeExpression());
                keywordScope.Append("braceClose", ")");
            }

            var comment = ParameterDictionary.GetComment();
            // With no comment, the structure ends at the closing parenthesis. Unlike
            // OutCodeGenerator, this class puts the comment in its own "comment" scope.
            if (string.IsNullOrEmpty(comment))
            {
                return;
            }

            using (var commentScope = rootScope.CreateScope("comment"))
            {
                commentScope.Append("semicolon", " ;");
                commentScope.Append("value", comment);
            }
        }
    }
}
