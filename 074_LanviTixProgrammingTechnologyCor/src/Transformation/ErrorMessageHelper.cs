/*
 * Builds detailed exception messages for inline-form statements that fail to convert in either
 * direction. CreateException wraps a failure while importing KRL into a
 * KrlTransformationException. CreateStatementTransformationException covers a failure while
 * generating KRL from a statement. Each composes a multi-line text from the cause, the technology
 * name and location details, and keeps the original exception as the inner one.
 */
using System;
using System.Text;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using Landalia.TechnologyCore;
using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore.Transformation
{
    public static class ErrorMessageHelper
    {
        /// <summary>
        /// Both import transformers call this. inlineForm may be null when the failure happened
        /// before an inline form existed, and the message then names the technology as [Unknown].
        /// </summary>
        public static KrlTransformationException CreateException(IKrlToLanviTixTransformationContext context,
                                                                 IInlineForm inlineForm,
                                                                 Exception originalException)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));

            return new KrlTransformationException(CreateMessage(context, inlineForm, originalException),
                                                  originalException);
        }

        public static Exception CreateStatementTransformationException(ITechnologyStatement statement,
                                                                       IInlineForm inlineForm,
                                                                       Exception exception)
        {
            // Throws the StatementTransformationException itself, with the statement and the
            // original exception attached to the composed text.
            throw new LanviTix.ProgrammingCore.Transformation.ModelToKrl.StatementTransformationException(CreateTheMessage(statement, inlineForm, exception),
                                                                  statement,
                                                                  exception);
        }

        #region locals

        private static string ComputeFilePath(IKrlToLanviTixTransformationContext context)
        {
            // Requires the context's routine and its program to be set. The full path of the
            // managed program identifies the module in the message.
            return context.Routine.Program.GetManagedProgram().FullPath;
        }

        private static string CreateMessage(IKrlToLanviTixTransformationContext context,
                                            IInlineForm inlineForm,
                                            Exception exception)
        {
            var builder = new StringBuilder();
            builder.AppendLine("Error while transforming krl to statement");
            builder.AppendLine();
            builder.AppendLine("Error: " + exception.Message);
            builder.AppendLine("Module: " + ComputeFilePath(context));
            // Null-conditional access keeps the message buildable when the import failed before an
            // inline form was resolved.
            builder.AppendLine("Technology: " + (inlineForm?.Technology?.Name ?? "[Unknown]"));
            // The context appends its own KRL details last, after the fixed header lines.
            context.AppendKrlInfo(builder);
            return builder.ToString();
        }

        private static string CreateTheMessage(ITechnologyStatement statement,
                                            IInlineForm inlineForm,
                                            Exception exception)
        {
            var builder = new StringBuilder();
            builder.AppendLine("Error while transforming the statement to krl.");
            builder.AppendLine();
            // Unlike the import message, this one dereferences inlineForm directly. Both callers
            // reject a null inline form before they reach code generation.
            builder.AppendLine(inlineForm.DisplayText ?? "");
            builder.AppendLine("Technology: " + inlineForm.Technology?.Name);
            builder.AppendLine("Identifier: " + GetIdentifier(statement));
            builder.AppendLine();
            builder.AppendLine(exception.Message);
            return builder.ToString();
        }

        private static string GetIdentifier(ITechnologyStatement technologyStatement)
        {
            // A motion statement is checked first. Any other statement type, or null, falls
            // through to [Unknown].
            InlineFormMotionStatement formStatement = technologyStatement as InlineFormMotionStatement;
            var inlineFormStatement = technologyStatement as InlineFormStatement;
            if (formStatement != null)
            {
                return formStatement.InlineFormIdentifier;
            }
            
            if (inlineFormStatement != null)
            {
                return inlineFormStatement.InlineFormIdentifier;
            }

            return "[Unknown]";
        }

        #endregion
    }
}
