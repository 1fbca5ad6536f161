using System.Collections.Generic;
using Landalia.TechnologyCore.CodeGenerators;
using Landalia.TechnologyCore.Utils;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace Landalia.TechnologyCore.InlineForms
{
    /// <inheritdoc />
    /// <summary>
    /// The inline form class with which the MotionMode statement is configured.
    /// </summary>
    public class MotionModeInlineForm : InlineFormBase
    {
        /// <summary>
        /// The motion mode inline form identifier, the value of which matches the inline form name in the KRL code.
        /// </summary>
        public static string Identifier { get; } = "MOTIONMODE";

        /// <summary>
        /// Initializes a new instance of the <see cref="MotionModeInlineForm" /> class.
        /// </summary>
        /// <param name="technology">The technology.</param>
        public MotionModeInlineForm(ITechnology technology) : this(technology, ParameterBuilder.ForMotionMode())
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MotionModeInlineForm" /> class.
        /// </summary>
        /// <param name="technology">The technology.</param>
        /// <param name="parameters">The parameters.</param>
        public MotionModeInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters) : base(
            technology, parameters)
        {
            // A change of the inline form flag only switches which fields are visible.
            RegisterParameterChangedCallback("UseInlineForm", _ => UpdateVisibility());
            RegisterParameterChangedCallback("MotionMode", OnMotionModeEnumValueChanged);
            RegisterParameterChangedCallback("MotionModeExpression", OnMotionModeExpressionChanged);
            // The initial call applies the visibility for the constructed values, since no change
            // callback has fired yet.
            SetupUseInlineFormCodeGeneratorSync();
            UpdateVisibility();
        }

        /// <inheritdoc />
        [PropertyChangedBy("MotionMode", "MotionModeExpression", "UseInlineForm")]
        public override string DisplayText
        {
            get
            {
                // Without the inline form the free expression is shown verbatim; with it, the
                // selected enum value is shown.
                if (!UseInlineForm)
                {
                    return "MOTIONMODE = " +
                           ParameterDictionary.GetMotionModeExpression();
                }
                else
                {
                    return "MOTIONMODE = " +
                           ParameterDictionary.GetMotionMode().ToInvariantString();
                }
            }
        }

        /// <inheritdoc />
        public override string Name => Identifier;

        /// <summary>
        /// A flag indicating whether this instance uses an inline form to configure the motion mode.
        /// </summary>
        public bool UseInlineForm => GetParameterValue<bool>("UseInlineForm");

        /// <inheritdoc />
        protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
        {
            return new MotionModeCodeGenerator(ParameterDictionary);
        }

        /// <inheritdoc />
        protected override IKrlLanguageImporter GetKrlParameterImporter()
        {
            return new MotionModeParameterImporter(this);
        }

        /// <summary>
        /// Called when the motion mode expression changes.
        /// </summary>
        /// <param name="context">The context.</param>
        private void OnMotionModeExpressionChanged(IParameterChangedContext context)
        {
            var expression = context.Parameter.GetValue<string>();
            // Writes the value back explicitly so the stored expression matches what the callback
            // received.
            SetParameterValue("MotionModeExpression", expression);
            // The enum selection follows the expression only when the expression is a valid enum
            // value, so free expressions leave the selection unchanged.
            if (MotionModeValue.FromKrl(expression).IsKrlEnumValue())
            {
                SetParameterValue("MotionMode", expression);
            }
        }

        /// <summary>
        /// Called when the motion mode enumeration value changes.
        /// </summary>
        /// <param name="context">The context.</param>
        private void OnMotionModeEnumValueChanged(IParameterChangedContext context)
        {
            var eposString = context.Parameter.GetValue<string>();
            SetParameterValue("MotionMode", eposString);
            // The expression is overwritten only while it still holds an enum value, so a custom
            // expression is kept when the enum changes.
            if (MotionModeValue.FromKrl(GetParameterValue<string>("MotionModeExpression")).IsKrlEnumValue())
            {
                SetParameterValue("MotionModeExpression", eposString);
            }
        }

        /// <summary>
        /// Updates the visibility.
        /// </summary>
        private void UpdateVisibility()
        {
            // Exactly one of the enum and expression fields is visible; the comment field is shown
            // only in expression mode.
            if (UseInlineForm)
            {
                ShowParameter("MotionMode");
                HideParameter("MotionModeExpression");
                HideParameter("Comment");
            }
            else
            {
                ShowParameter("MotionModeExpression");
                HideParameter("MotionMode");
                ShowParameter("Comment");
            }
        }
    }
}
