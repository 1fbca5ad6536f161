using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace Landalia.TechnologyCore.InlineForms
{
    /// <inheritdoc />
    /// <summary>
    /// The comment specific parameter importer.
    /// </summary>
    public class CommentParameterImporter : DefaultKrlParameterImporter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommentParameterImporter" /> class.
        /// </summary>
        /// <param name="inlineForm">The inline form.</param>
        public CommentParameterImporter([NotNull] IParameterContainer inlineForm) : base(inlineForm)
        {
        }

        /// <inheritdoc />
        protected override void ImportParameterFromParamsFold(IDictionary<string, string> parameterDictionary)
        {
            // The flags are set after the base import so they override any value the fold carried
            // for the same parameters.
            base.ImportParameterFromParamsFold(parameterDictionary);
            ImportParameter("UseInlineForm", () => true);
            // The timestamp flag is derived from the provider name suffix, compared
            // case-insensitively; a missing provider yields an empty string and therefore false.
            ImportParameter("IsTimeStamp", () => InlineForm.GetParameterValue<string>("IlfProvider", c => string.Empty)
                .EndsWith("datetimecomment", StringComparison.InvariantCultureIgnoreCase));
        }

        /// <inheritdoc />
        protected override void ImportParametersFromCode(IKrlStatement[] statements)
        {
            base.ImportParametersFromCode(statements);
            var first = statements.FirstOrDefault();
            // Only a first statement that is an empty line with a comment counts as a plain
            // comment; anything else leaves the parameters as the base import set them.
            if (first is IKrlEmptyLine emptyLine && emptyLine.CommentElement != null)
            {
                ImportParameter("UseInlineForm", () => false);
                ImportParameter("Content", () => emptyLine.Comment);
            }
        }

        /// <summary>
        /// Imports the parameter when it is present.
        /// </summary>
        /// <typeparam name="TValue">The value type.</typeparam>
        /// <param name="parameterIdentifier">The parameter identifier.</param>
        /// <param name="valueSelector">The value selector.</param>
        private void ImportParameter<TValue>(string parameterIdentifier, Func<TValue> valueSelector)
        {
            var parameter = InlineForm.GetParameter(parameterIdentifier);
            // Parameters absent from this form are skipped silently, so forms built without these
            // parameters still import.
            if (parameter == null)
                return;

            parameter.Value = valueSelector();
        }
    }
}
