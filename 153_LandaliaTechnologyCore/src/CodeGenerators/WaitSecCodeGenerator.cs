using BelneVel.Krl2.Annotations;
using System.Collections.Generic;

namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    /// Generates a WAIT SEC command: inside its inline-form fold from the time, or as plain expert code
    /// from the time expression.
    /// </summary>
    public class WaitSecCodeGenerator : ExtendableInlineFormCodeGenerator
    {
        public WaitSecCodeGenerator([NotNull] IDictionary<string, ICommandParameter> parameters)
            : base(parameters)
        {
            RegisterFoldTextCallback(GenerateFoldText);
            RegisterContentCallback(GenerateContent);
        }

        public WaitSecCodeGenerator()
            : this(ParameterBuilder.ForWaitSec().ToDictionary())
        { }

        protected override void GenerateFoldStructure(CodeGenerationScope rootScope)
        {
            if (ParameterDictionary.UseInlineForm())
            {
                base.GenerateFoldStructure(rootScope);
                return;
            }

            // Expert code: the command without a fold, the time as the user wrote it.
            rootScope.Append("keyword", "WAIT SEC ");
            rootScope.Append("value", ParameterDictionary.GetWaitTimeExpression());

            var comment = ParameterDictionary.GetComment();
            if (!string.IsNullOrEmpty(comment))
            {
                rootScope.Append("semicolon", " ;");
                rootScope.Append("comment", comment);
            }
        }

        private void GenerateContent(ICodeGenerationContext context)
        {
            context.AppendInScope("keyword", "WAIT SEC ");
            context.AppendInScope("value", ParameterDictionary.GetWaitTime().ToInvariantString());
            context.AppendLine();
        }

        private void GenerateFoldText(ICodeGenerationContext context)
        {
            context.Append($"WAIT Time={ParameterDictionary.GetWaitTime().ToInvariantString()} sec");
            context.Append(" ");
        }
    }
}
