/*
 * Inline form for a TIMER command with timer number, value, action, reset-flag and blending
 * parameters. The action decides which parameters are visible and which of three display formats
 * is used: timeout, start, or anything else shown as off. Optional postfixes are added for reset
 * and blending. The timer version read from the configuration is passed to both the code generator
 * and the importer.
 */
using Landalia.TechnologyCore.CodeGenerators;
using Landalia.TechnologyCore.ParameterAttributes;
using Landalia.TechnologyCore.Properties;
using BelneVel.Krl2.Annotations;
using NotNullAttribute = BelneVel.Krl2.Annotations.NotNullAttribute;
using System;
using System.Collections.Generic;
using System.Text;

namespace Landalia.TechnologyCore.InlineForms
{
    public class TimerInlineForm : InlineFormBase
    {
        public static readonly string Identifier = "TIMER";

        public TimerInlineForm(ITechnology technology, [NotNull] ITpBasisConfiguration configuration)
            : this(
                technology,
                ParameterBuilder.ForTimer())
        {
            // The version is taken from the configuration only here; the parameters-only
            // constructor leaves it at its default until the setter is used.
            TimerCurrentVersion = configuration.TimerVersion;
        }

        public TimerInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters)
            : base(technology, parameters)
        {
            // Registered in this constructor so that both construction paths get the visibility
            // callback.
            RegisterParameterChangedCallback("TimerAction", OnTimerActionChanged);
        }

        public TimerVersion TimerCurrentVersion { get; set; }

        [PropertyChangedBy("TimerValue", "TimerNumber", "TimerAction", "TimerOnResetFlag", "TimerBlending")]
        public override string DisplayText
        {
            get
            {
                var timerValue = ParameterDictionary["TimerValue"].Value;
                var timerNumber = ParameterDictionary["TimerNumber"].Value;
                var timerAction = (string)ParameterDictionary["TimerAction"].Value;

                // Action matching for the text is case-insensitive; an unrecognised or null action
                // falls through to the off text.
                if ("#TimeOut".Equals(timerAction, StringComparison.InvariantCultureIgnoreCase))
                {
                    return string.Format(Resources.TimerActionTimeoutDisplayText, timerNumber, timerValue) + GetBlendingDisplayTextPostfix();
                }

                if ("#TimerStart".Equals(timerAction, StringComparison.InvariantCultureIgnoreCase))
                {
                    // The start format uses the combined reset/blending postfix, while the other
                    // two formats only add blending.
                    return string.Format(Resources.TimerActionOnWithoutResetDisplayText, timerNumber) + GetTimerOnDisplayTextPostfix();
                }

                return string.Format(Resources.TimerActionOffDisplayText, timerNumber) + GetBlendingDisplayTextPostfix();
            }
        }

        public override string Name => Identifier;

        public int TimerNumber
        {
            get => GetParameterValue<int>("TimerNumber");
            set => SetParameterValue("TimerNumber", value);
        }

        public string TimerValue
        {
            get => GetParameterValue<string>("TimerValue");
            set => SetParameterValue("TimerValue", value);
        }

        public string TimerAction
        {
            get => GetParameterValue<string>("TimerAction");
            set => SetParameterValue("TimerAction", value);
        }

        public bool TimerReset
        {
            get => GetParameterValue<bool>("TimerOnResetFlag");
            set => SetParameterValue("TimerOnResetFlag", value);
        }

        public bool TimerBlending
        {
            get => GetParameterValue<bool>("TimerBlending");
            set => SetParameterValue("TimerBlending", value);
        }

        protected override IInlineFormCodeGenerator GetKrlCodeGenerator() => new TimerCodeGenerator(ParameterDictionary, TimerCurrentVersion);

        protected override IKrlLanguageImporter GetKrlParameterImporter() => new TimerParameterImporter(this, TimerCurrentVersion);

        /// <summary>
        /// An absent blending parameter counts as enabled and adds the blending name in
        /// parentheses.
        /// </summary>
        private string GetBlendingDisplayTextPostfix() => GetParameterValue<bool>("TimerBlending", p => true)
            ? " (" + Resources.TimerBlendingDisplayName + ")"
            : string.Empty;

        /// <summary>
        /// Builds the postfix from whichever flags are set, each defaulting to true when absent:
        /// both set gives " (R, B)" with the resource names, only blending gives " (B)", and
        /// neither gives an empty string.
        /// </summary>
        private string GetTimerOnDisplayTextPostfix()
        {
            var blending = GetParameterValue<bool>("TimerBlending", p => true);
            var resetFlag = GetParameterValue<bool>("TimerOnResetFlag", p => true);

            var postFix = new StringBuilder();

            if (resetFlag)
            {
                postFix.Append(Resources.TimerResetFlagDisplayName);
            }

            if (blending)
            {
                if (postFix.Length > 0)
                {
                    postFix.Append(", ");
                }
                postFix.Append(Resources.TimerBlendingDisplayName);
            }

            return postFix.Length == 0
                ? string.Empty
                : string.Format(" ({0})", postFix);
        }


        private void OnTimerActionChanged(IParameterChangedContext context)
        {
            // Reads the action from the form rather than from the callback context.
            var timerAction = GetParameterValue<string>("TimerAction");

            // TimerValue is shown only for "#TimeOut" in any letter case, while TimerOnResetFlag
            // is shown only for exactly "#TimerStart", which is case-sensitive.
            ParameterDictionary["TimerValue"].SetIsVisible(string.Equals(timerAction, "#TimeOut", StringComparison.InvariantCultureIgnoreCase));
            ParameterDictionary["TimerOnResetFlag"].SetIsVisible(timerAction == "#TimerStart");
        }
    }
}
