using System;
using LanviTix.ProgrammingCore.Transformation;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Predefined <see cref="TransformationSettings"/>.
    /// </summary>
    public static class TransformationSettingsExtensions
    {
        /// <summary>
        /// The separator to be used after the <em>DEF</em> line until the next <em>DEF</em> line or the program end.
        /// </summary>
        /// <remarks>Default <see cref="Environment.NewLine">Environment.NewLine</see></remarks>
        public static string GetFunctionSeparator(this ITransformationSettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            // When no FunctionSeparator setting is stored, Environment.NewLine is returned.
            return settings.GetSetting<string>("FunctionSeparator", Environment.NewLine);
        }

        /// <summary>
        /// Indentation of a newline at the beginning of a pre-comment and the beginning of first comment.
        /// </summary>
        /// <remarks>Default is one space " ".</remarks>
        public static string GetPreCommentIndent(this ITransformationSettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            return settings.GetSetting<string>("PreCommentIndent", " ");
        }

        /// <inheritdoc cref="GetFunctionSeparator"/>
        public static void SetFunctionSeparator(this ITransformationSettings settings, string separator)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            // The value is stored as given, including null or empty strings; the getter's default
            // applies only when no setting is stored.
            settings.SetSetting("FunctionSeparator", separator);
        }

        /// <inheritdoc cref="GetPreCommentIndent"/>
        public static void SetPreCommentIndent(this ITransformationSettings settings, string separator)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            settings.SetSetting("PreCommentIndent", separator);
        }
    }
}
