using System.Collections.Generic;
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.InlineForms
{
    /// <inheritdoc />
    /// <summary>
    /// The inline form class with which the comment statement is configured.
    /// </summary>
    public class CommentInlineForm : InlineFormBase
    {
        /// <summary>
        /// The comment inline form identifier, the value of which matches the inline form name in the KRL code.
        /// </summary>
        public static readonly string Identifier = "COMMENT";

        /// <summary>
        /// Initializes a new instance of the <see cref="CommentInlineForm" /> class.
        /// </summary>
        /// <param name="technology">The technology.</param>
        public CommentInlineForm(ITechnology technology) : this(technology, ParameterBuilder.ForComment())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommentInlineForm" /> class.
        /// </summary>
        /// <param name="technology">The technology.</param>
        /// <param name="parameters">The parameters.</param>
        public CommentInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters) : base(
            technology, parameters)
        {
            // Visibility depends on both flags, so a change to either one recomputes it; the
            // initial call below covers values set before these callbacks existed.
            RegisterParameterChangedCallback("UseInlineForm", _ => UpdateVisibility());
            RegisterParameterChangedCallback("IsTimeStamp", _ => UpdateVisibility());
            SetupUseInlineFormCodeGeneratorSync();
            // Applies the visibility rules to the values the parameters were built with, since no
            // change callback has fired yet.
            UpdateVisibility();
        }

        /// <inheritdoc />
        [PropertyChangedBy("Content", "IsTimeStamp", "CommentName", "TimeStamp", "UseInlineForm")]
        public override string DisplayText
        {
            get
            {
                var content = GetParameterValue<string>("Content");
                var inlineForm = GetParameterValue<bool>("UseInlineForm");

                // The timestamped summary is used only when both the timestamp flag and the inline
                // form flag are set; a timestamp alone falls through to the plain comment text.
                if (GetParameterValue<bool>("IsTimeStamp") && inlineForm)
                    return GetParameterValue<string>("TimeStamp") + " NAME: " +
                           GetParameterValue<string>("CommentName") + " CHANGES: " + content;

                // A null, empty or whitespace-only content shows "<unset>" rather than a bare
                // semicolon.
                if (!string.IsNullOrWhiteSpace(content))
                    return ";" + content;

                return "<unset>";
            }
        }

        /// <inheritdoc />
        public override string Name => Identifier;

        /// <inheritdoc />
        protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
        {
            return new CommentCodeGenerator(ParameterDictionary);
        }

        /// <inheritdoc />
        protected override IKrlLanguageImporter GetKrlParameterImporter()
        {
            return new CommentParameterImporter(this);
        }

        /// <summary>
        /// Updates the visibility of the parameters within the inline form.
        /// </summary>
        private void UpdateVisibility()
        {
            var useInlineForm = GetParameterValue<bool>("UseInlineForm");
            var useTimestamp = GetParameterValue<bool>("IsTimeStamp");

            // The timestamp and name fields are shown only when both flags are true, e.g. inline
            // form on and timestamp off hides them.
            ParameterDictionary["IsTimeStamp"].SetIsVisible(useInlineForm);
            ParameterDictionary["TimeStamp"].SetIsVisible(useTimestamp && useInlineForm);
            ParameterDictionary["CommentName"].SetIsVisible(useTimestamp && useInlineForm);
        }
    }
}
