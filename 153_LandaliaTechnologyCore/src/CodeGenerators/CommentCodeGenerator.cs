/*
 * Produces a KRL comment line, either as a folded inline form or, when the parameters turn the
 * inline form off, as a bare ';' followed by the content. For the inline form, the initialization
 * callback first picks the inline form provider and stamps a time. The fold text callback then
 * writes the visible comment text. Two scope callbacks act on the name and datetime entries of the
 * hidden parameter list when the comment is not a timestamp comment.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    ///     Code generator for landalia.basistech.comments.comment
    /// </summary>
    public class CommentCodeGenerator : ExtendableInlineFormCodeGenerator
    {
        /// <summary>
        ///     Initializes a new instance of the class.
        /// </summary>
        /// <param name="parameters">Command parameters</param>
        public CommentCodeGenerator([NotNull] IDictionary<string, ICommandParameter> parameters) : base(parameters)
        {
            // Initialization callbacks run before parameter validation in each generation, so the
            // TimeStamp parameter that OnInitialize may add already exists when parameters are
            // checked.
            RegisterInitializationCallback(OnInitialize);
            RegisterFoldTextCallback(FoldText);
            // These ids follow the scope path content, parameters, comment, then the lowercased
            // parameter key that the inherited parameter fold builds; they fire when that scope
            // closes and are matched ignoring case.
            RegisterCallback("content|parameters|comment|landalia.name", OnNameParameterAdded);
            RegisterCallback("content|parameters|comment|landalia.datetime", OnTimeStampParameterAdded);
        }

        /// <summary>
        ///     Initializes a new instance of the class.
        /// </summary>
        public CommentCodeGenerator() : this(ParameterBuilder.ForComment().ToDictionary())
        {
        }

        /// <inheritdoc />
        public override ICodeGeneratorResult GenerateCode()
        {
            // Only the inline form goes through the fold pipeline; otherwise the one-line expert
            // text is returned and none of the registered callbacks run, so no timestamp is
            // stamped.
            return ParameterDictionary.UseInlineForm() ? base.GenerateCode() : GenerateExpertCode();
        }

        /// <inheritdoc />
        public override ICodeGeneratorResult GenerateCode(ICodeGeneratorEnvironment environment)
        {
            return ParameterDictionary.UseInlineForm() ? base.GenerateCode(environment) : GenerateExpertCode();
        }

        /// <summary>
        ///     Appends the timestamp child scopes to the fold. The child scopes are time, name and changes.
        /// </summary>
        /// <param name="context">Context.</param>
        private static void AppendTimeStampParts(ICodeGenerationContext context)
        {
            context.AppendInScope("time", context.Parameters.GetTimeStamp());
            context.Append(" ");
            using (var scope = context.CreateScope("name"))
            {
                scope.AppendInScope("label", "NAME:");
                scope.Append(" ");
                scope.AppendInScope("value", context.Parameters.GetCommentName());
                scope.Append(" ");
            }

            using (var scope = context.CreateScope("changes"))
            {
                scope.AppendInScope("label", "CHANGES:");
                scope.Append(" ");
                scope.AppendInScope("value", context.Parameters.GetContent());
            }
        }

        /// <summary>
        ///     Generates the expert code.
        /// </summary>
        /// <returns></returns>
        private CodeGeneratorResult GenerateExpertCode()
        {
            // No space follows the semicolon, so content "check gripper" yields ";check gripper".
            return new CodeGeneratorResult(";" + ParameterDictionary.GetContent());
        }

        private void FoldText(ICodeGenerationContext context)
        {
            context.AppendInScope("comment", "; ");
            // A timestamp comment shows the time, NAME and CHANGES parts, while any other comment
            // shows only its content after the '; ' prefix.
            if (Extensions.GetIsTimeStamp(context.Parameters))
            {
                AppendTimeStampParts(context);
            }
            else
            {
                context.AppendInScope("content", context.Parameters.GetContent());
            }

            context.Append(" ");
        }

        private void OnInitialize(ICodeGenerationInitializationContext context)
        {
            // The provider id is rewritten on every generation, so switching the timestamp flag
            // also switches the inline form used.
            context.Parameters["IlfProvider"].Value = context.Parameters.GetIsTimeStamp()
                ? "belnevel.basistech.inlineforms.comments.datetimecomment"
                : "belnevel.basistech.inlineforms.comments.comment";

            // A parameter set lacking TimeStamp gets one added as a string parameter, so later
            // reads by that key find it.
            if (!context.Parameters.TryGetValue("TimeStamp", out var timeStampParam))
            {
                timeStampParam = new CommandParameter("TimeStamp", typeof(string));
                context.Parameters["TimeStamp"] = timeStampParam;
            }

            // Only a null value is filled, so a timestamp stored earlier survives regeneration
            // instead of moving to the current time.
            if (timeStampParam.Value == null)
            {
                // "HH" is the 24-hour clock, so 14:05 and 02:05 give "14:05" and "02:05".
                timeStampParam.Value = DateTime.Now.ToString("dd.MM.yy HH:mm");
            }
        }

        private void OnNameParameterAdded(ICodeGenerationContext context)
        {
            // Timestamp comments keep the name entry; for plain comments Destroy is called on the
            // context of the name entry's scope.
            if (context.Parameters.GetIsTimeStamp())
            {
                return;
            }

            context.Destroy();
        }

        private void OnTimeStampParameterAdded(ICodeGenerationContext context)
        {
            if (context.Parameters.GetIsTimeStamp())
            {
                return;
            }

            // For plain comments the datetime entry's scope gets an empty string passed to
            // Replace, unlike the name entry, which is destroyed.
            context.Replace("");
        }
    }
}
