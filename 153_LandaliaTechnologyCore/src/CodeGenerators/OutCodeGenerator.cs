/*
 * Generates a digital output assignment. In inline form, the registered callbacks write a fold
 * line such as "OUT 5 'Lamp' State=True CONT". They also write the content: an optional CONTINUE
 * line followed by "$OUT[5] = TRUE". When inline form is off, GenerateFoldStructure instead builds
 * "$OUT[<expr>] = <state expr>" from the raw expressions, with an optional comment.
 */
using BelneVel.Krl2.Annotations;
using System;
using System.Collections.Generic;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class OutCodeGenerator : ExtendableInlineFormCodeGenerator
    {
        public OutCodeGenerator([NotNull] IDictionary<string, ICommandParameter> parameters)
            : base(parameters)
        {
            RegisterFoldTextCallback(GenerateFoldText);
            RegisterContentCallback(GenerateContent);
        }

        public OutCodeGenerator()
            : this(ParameterBuilder.ForOut().ToDictionary())
        { }

        protected override void GenerateFoldStructure(CodeGenerationScope rootScope)
        {
            // Inline form leaves the structure to the base class; everything after this block
            // builds the expert form.
            if (ParameterDictionary.UseInlineForm())
            {
                base.GenerateFoldStructure(rootScope);
                return;
            }

            using (var keywordScope = rootScope.CreateScope("target"))
            {
                keywordScope.Append("keyword", "$OUT");
                keywordScope.Append("braceOpen", "[");
                keywordScope.Append("ioExpression", ParameterDictionary.GetIoNumberExpression());
                keywordScope.Append("braceClose", "]");
            }

            rootScope.Append("equal", " = ");
            rootScope.Append("state", ParameterDictionary.GetIoStateExpression());

            var comment = ParameterDictionary.GetComment();
            // The " ;" separator and the comment are added only for a non-empty comment, so an
            // uncommented line ends with the state expression.
            if (!string.IsNullOrEmpty(comment))
            {
                rootScope.Append("semicolon", " ;");
                rootScope.Append("comment", comment);
            }
        }

        private void GenerateContent(ICodeGenerationContext context)
        {
            // When the CONT flag is set, CONTINUE is written on its own line before the
            // assignment.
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
                bool state = context.Parameters.GetIoState();
                assignment.AppendInScope("target", $"$OUT[{ioNumber}]");
                assignment.AppendInScope("equal", " = ");
                // The state is written as the literal TRUE or FALSE rather than through
                // bool.ToString, which would give "True" or "False".
                assignment.AppendInScope("value", state ? "TRUE" : "FALSE");
                assignment.AppendLine();
            }
        }

        private void GenerateFoldText(ICodeGenerationContext context)
        {
            int ioNumber = context.Parameters.GetIoNumber();
            string ioName = context.Parameters.GetIoName();
            bool ioState = context.Parameters.GetIoState();
            bool ioCont = context.Parameters.GetIoCont();
            // Here the state uses bool.ToString, so the fold shows State=True or State=False;
            // output 5 named Lamp, set true with CONT, gives "OUT 5 'Lamp' State=True CONT"
            // followed by a space.
            context.Append($"OUT {ioNumber} '{ioName}' State={ioState}{(ioCont ? " CONT" : string.Empty)}");
            context.Append(" ");
        }
    }
}
