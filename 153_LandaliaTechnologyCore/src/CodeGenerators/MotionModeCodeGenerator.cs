/*
 * Generates the motion-mode assignment for a robot program in one of two shapes. When the
 * UseInlineForm parameter is absent or true, both GenerateCode overloads hand off to the base
 * class, together with the fold-text and content callbacks registered in the constructor.
 * Otherwise they return one expert line built from the motion-mode expression, plus an optional
 * trailing comment. The two shapes read different parameters: the expert line uses
 * GetMotionModeExpression, while the inline callbacks use GetMotionMode.
 */
using BelneVel.Krl2.Annotations;
using System.Collections.Generic;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class MotionModeCodeGenerator : ExtendableInlineFormCodeGenerator
    {
        /// <summary>
        /// Declared with new, so it hides the base member of the same name; UseInlineForm below
        /// looks the parameter up under this key.
        /// </summary>
        public new const string UseInlineFormIdentifier = "UseInlineForm";
        public const string MotionModeEnumValueIdentifier = "MotionMode";
        public const string MotionModeExpressionIdentifier = "MotionModeExpression";
        public const string CommentIdentifier = "Comment";

        public MotionModeCodeGenerator([NotNull] IDictionary<string, ICommandParameter> parameters)
           : base(parameters)
        {
            RegisterFoldTextCallback(GenerateFoldText);
            RegisterContentCallback(GenerateFoldContent);
        }

        public MotionModeCodeGenerator()
            : this(ParameterBuilder.ForMotionMode().ToDictionary())
        { }

        public override ICodeGeneratorResult GenerateCode()
        {
            if (!UseInlineForm())
            {
                return GenerateExpertCode();
            }

            return base.GenerateCode();
        }

        public override ICodeGeneratorResult GenerateCode(ICodeGeneratorEnvironment environment)
        {
            if (!UseInlineForm())
            {
                return GenerateExpertCode();
            }

            return base.GenerateCode(environment);
        }

        private CodeGeneratorResult GenerateExpertCode()
        {
            // Without a comment the result is "$MOTION_MODE = " followed by the invariant-culture
            // text of the expression; a comment "slow" appends " ;slow".
            return new CodeGeneratorResult($"$MOTION_MODE = {ParameterDictionary.GetMotionModeExpression().ToInvariantString()}{GetComment()}");
        }

        private string GetComment()
        {
            ICommandParameter comment;
            if (ParameterDictionary.TryGetValue(CommentIdentifier, out comment))
            {
                var commentValue = comment.Value as string;
                // A comment that is whitespace-only or not a string adds nothing, so the expert
                // line never ends in a bare ";".
                if (commentValue != null && !string.IsNullOrWhiteSpace(commentValue))
                {
                    return $" ;{commentValue}";
                }
            }

            return string.Empty;
        }

        private void GenerateFoldContent(ICodeGenerationContext context)
        {
            context.AppendInScope("keyword", "$Motion_Mode");
            context.Append(" ");
            context.AppendInScope("equals", "=");
            context.Append(" ");
            context.AppendInScope("motionmode",
                context.Parameters.GetMotionMode().ToInvariantString());
            context.AppendLine();
        }

        private void GenerateFoldText(ICodeGenerationContext context)
        {
            // The label is the constant text "MotionMode", not a parameter value; the value shown
            // after it is the fold text that MotionModeValue.FromKrl maps from the KRL motion-mode
            // text.
            context.AppendInScope("motionmode", MotionModeEnumValueIdentifier);
            context.Append(" ");
            context.AppendInScope("equals", "=");
            context.Append(" ");
            var motionMode = context.Parameters.GetMotionMode().ToInvariantString();
            context.AppendInScope("value", Landalia.TechnologyCore.Utils.MotionModeValue.FromKrl(motionMode).FoldText);
        }

        private bool UseInlineForm()
        {
            ICommandParameter useInlineFormParameter;
            // A missing parameter counts as inline form; only an explicit false switches to expert
            // code.
            return !ParameterDictionary.TryGetValue(UseInlineFormIdentifier, out useInlineFormParameter) ||
                   useInlineFormParameter.GetValue<bool>();
        }
    }
}
