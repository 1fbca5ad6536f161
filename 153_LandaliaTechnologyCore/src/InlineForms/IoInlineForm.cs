using System;
using System.Collections.Generic;
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.InlineForms
{
    /// <inheritdoc />
    /// <summary>
    /// The inline form class with which $OUT and PULSE statements are configured.
    /// </summary>
    public class IoInlineForm : InlineFormBase
    {
        /// <summary>
        /// The output inline form identifier, the value of which matches the inline form name in the KRL code.
        /// </summary>
        public static readonly string Identifier = "OUT";

        /// <summary>
        /// Initializes a new instance of the <see cref="IoInlineForm" /> class.
        /// </summary>
        /// <param name="technology">The technology.</param>
        public IoInlineForm(ITechnology technology) : this(technology, ForSynPulse())
        {
            // Callbacks are registered only in this constructor; an instance built with the
            // two-argument constructor gets no visibility updates.
            RegisterParameterChangedCallback("Mode", OnModeChanged);
            RegisterParameterChangedCallback("IoTriggerType", OnTriggerTypeChanged);
            // Applies the initial visibility for the default mode "Out".
            UpdateTimeAttributes();
            UpdateSynAttributes();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IoInlineForm" /> class.
        /// </summary>
        /// <param name="technology">The technology.</param>
        /// <param name="parameters">The parameters.</param>
        public IoInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters)
            : base(technology, parameters)
        {
        }

        /// <inheritdoc />
        [PropertyChangedBy("IoNumber", "IoState", "IoName", "Mode", "PulseTime", "IoTriggerType", "IoPath", "IoDelay")]
        public override string DisplayText
        {
            get
            {
                var ioName = ParameterDictionary.GetIoName();
                var ioState = ParameterDictionary.GetIoState();
                var pulseTime = ParameterDictionary.GetPulseTime();
                var ioDelay = ParameterDictionary.GetIoDelay();
                var ioPath = ParameterDictionary.GetIoPath();
                var ioTriggerType = ParameterDictionary.GetIoTriggerType();
                var triggerDisplayText = string.Empty;
                var pulseDisplayText = string.Empty;
                var synOutDisplayText = string.Empty;
                var delayDisplayText = string.Empty;
                // Without an output name the summary falls back to the numbered output, e.g.
                // number 5 gives "$OUT[5]".
                var pulseInlineName = string.IsNullOrWhiteSpace(ioName)
                    ? string.Format("$OUT[{0}]", ParameterDictionary.GetIoNumber())
                    : ioName;
                // Any trigger type other than START, END or PATH is shown as UNSUPPORTED,
                // including null.
                switch (ioTriggerType)
                {
                    case "START":
                        triggerDisplayText = " at START";
                        break;
                    case "END":
                        triggerDisplayText = " at END";
                        break;
                    case "PATH":
                        // The path is formatted invariantly, so 12.5 shows as " PATH = 12.5 mm"
                        // under any culture.
                        triggerDisplayText = " PATH = " + ioPath.ToInvariantString() + " mm";
                        break;
                    default:
                        triggerDisplayText = " UNSUPPORTED";
                        break;
                }

                string comdString;
                // The trigger and delay text appear only in the Syn modes; plain Out shows just
                // name and state.
                switch (Mode)
                {
                    case "Pulse":
                        comdString = "PULSE ";
                        pulseDisplayText = " TIME = " + pulseTime.ToInvariantString();
                        break;
                    case "SynOut":
                        comdString = "SYN ";
                        synOutDisplayText = triggerDisplayText;
                        delayDisplayText = " DELAY = " + ioDelay.ToInvariantString() + " ms";
                        break;
                    case "SynPulse":
                        comdString = " SYN PULSE ";
                        pulseDisplayText = " TIME = " + pulseTime.ToInvariantString();
                        synOutDisplayText = triggerDisplayText;
                        delayDisplayText = " DELAY = " + ioDelay.ToInvariantString() + " ms";
                        break;
                    default:
                        comdString = string.Empty;
                        break;
                }

                return $"{comdString}{pulseInlineName} = {ioState}{pulseDisplayText}{synOutDisplayText}{delayDisplayText}";
            }
        }

        /// <summary>
        /// Gets the Mode.
        /// </summary>
        public string Mode => ParameterDictionary["Mode"].Value as string;

        /// <inheritdoc />
        public override string Name => Identifier;

        /// <summary>
        /// Gets the trigger type.
        /// </summary>
        public string TriggerType => ParameterDictionary["IoTriggerType"].Value as string;

        /// <inheritdoc />
        protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
        {
            // Any mode other than the three named ones, including "Out" or null, produces a plain
            // output generator.
            switch (Mode)
            {
                case "Pulse":
                    return new PulseCodeGenerator(ParameterDictionary);
                case "SynOut":
                    return new SynOutCodeGenerator(ParameterDictionary);
                case "SynPulse":
                    return new SynPulseCodeGenerator(ParameterDictionary);
                default:
                    return new OutCodeGenerator(ParameterDictionary);
            }
        }

        /// <summary>
        /// Creates and initializes a new instance of the <see cref="IParameterBuilder" /> class for the synoutpulse
        /// command with all required parameters.
        /// </summary>
        /// <returns></returns>
        private static IParameterBuilder ForSynPulse()
        {
            // Adds the mode selector to the shared parameter set, limited to four values and
            // starting at "Out".
            var builder = ParameterBuilder.ForSynPulse();
            builder.CreateStringParameter("Mode")
                .WithAllowedValues("Out", "Pulse", "SynOut", "SynPulse")
                .WithValue("Out");
            return builder;
        }

        /// <summary>
        /// Called when mode is changed - updates attributes.
        /// </summary>
        /// <param name="context">The context.</param>
        private void OnModeChanged(IParameterChangedContext context)
        {
            UpdateTimeAttributes();
            UpdateSynAttributes();
        }

        /// <summary>
        /// Called when trigger type is changed - updates attributes.
        /// </summary>
        /// <param name="context">The context.</param>
        private void OnTriggerTypeChanged(IParameterChangedContext context)
        {
            UpdateTimeAttributes();
            UpdateSynAttributes();
        }

        /// <summary>
        /// Updates the synchronize attributes. Shows and hides the synchronize parameters.
        /// </summary>
        private void UpdateSynAttributes()
        {
            // Throws if Mode is null; modes starting with "Syn" are SynOut and SynPulse.
            var useSynXX = Mode.StartsWith("Syn");
            var usePath = TriggerType == "PATH";

            ParameterDictionary["IoTriggerType"].SetIsVisible(useSynXX);
            ParameterDictionary["IoTriggerType"].SetKrlParameterEnabledAttribute(useSynXX);
            ParameterDictionary["IoPath"].SetIsVisible(useSynXX);
            ParameterDictionary["IoPath"].SetKrlParameterEnabledAttribute(useSynXX);
            ParameterDictionary["IoDelay"].SetIsVisible(useSynXX);
            ParameterDictionary["IoDelay"].SetKrlParameterEnabledAttribute(useSynXX);
            // The continuation option is shown only for the non-synchronized modes.
            ParameterDictionary["IoCont"].SetIsVisible(!useSynXX);

            // Overrides the earlier path visibility: the path is shown only for a Syn mode whose
            // trigger is PATH, while its KRL-enabled state still follows the Syn mode alone.
            ParameterDictionary["IoPath"].SetIsVisible(useSynXX && usePath);
        }

        /// <summary>
        /// Updates the time attributes. Shows and hides the time parameters.
        /// </summary>
        private void UpdateTimeAttributes()
        {
            // A pulse time is needed for both Pulse and SynPulse.
            var usePulse = Mode == "Pulse" || Mode == "SynPulse";
            ParameterDictionary["PulseTime"].SetIsVisible(usePulse);
            ParameterDictionary["PulseTime"].SetKrlParameterEnabledAttribute(usePulse);
        }
    }
}
