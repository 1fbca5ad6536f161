/*
 * Inline form for synchronous output switching with an optional pulse. The Pulse boolean selects
 * the pulse or plain output code generator, the IlfProvider value written to the parameters, and
 * whether PulseTime is shown and enabled; the trigger type decides whether IoPath is shown. Only
 * the single-argument constructor builds the default parameter set, hides the fixed parameters,
 * registers the change callbacks and applies the initial state.
 */
using System.Collections.Generic;
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.InlineForms
{
    public class TriggerInlineForm : InlineFormBase
    {
        public static readonly string Identifier = "TRIGGER";

        public TriggerInlineForm(ITechnology technology)
            : this(technology, CreateParameter())
        {
            HideParameter("IoCont");
            HideParameter("CodeGeneration");
            HideParameter("Comment");
            RegisterParameterChangedCallback("Pulse", OnPulseChanged);
            RegisterParameterChangedCallback("IoTriggerType", OnTriggerTypeChanged);
            // Brings visibility and IlfProvider in line with the default Pulse value false before
            // any change occurs.
            UpdateTimeAttributes();
            UpdateSynAttributes();
            UpdateProvider();
        }

        /// <summary>
        /// Registers no callbacks and adjusts no visibility; the caller's parameter list is used as
        /// is.
        /// </summary>
        public TriggerInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters)
            : base(technology, parameters)
        {
        }

        [PropertyChangedBy(
            "IoNumber",
            "IoState",
            "IoName",
            "Mode",
            "PulseTime",
            "IoTriggerType",
            "IoPath",
            "IoDelay",
            "Pulse"
        )]
        public override string DisplayText
        {
            get
            {
                string ioName = ParameterDictionary.GetIoName();
                bool ioState = ParameterDictionary.GetIoState();
                double pulseTime = ParameterDictionary.GetPulseTime();
                int ioDelay = ParameterDictionary.GetIoDelay();
                int ioPath = ParameterDictionary.GetIoPath();
                string triggerType = ParameterDictionary.GetIoTriggerType();
                
                string pulse;
                string pulseTimeMessage = string.Empty;
                string triggerTypeMessage;
                string ioDelayMessage;
                // Without a name the signal shows as the numbered output, for example $OUT[5].
                string signalName = string.IsNullOrWhiteSpace(ioName)
                    ? $"$OUT[{ParameterDictionary.GetIoNumber()}]"
                    : ioName;

                // Unknown trigger types are still displayed, marked UNSUPPORTED, rather than
                // throwing.
                switch (triggerType)
                {
                    case "START":
                        triggerTypeMessage = " at START";
                        break;

                    case "END":
                        triggerTypeMessage = " at END";
                        break;

                    case "PATH":
                        triggerTypeMessage = " PATH = " + ioPath.ToInvariantString() + " mm";
                        break;

                    default:
                        triggerTypeMessage = " UNSUPPORTED";
                        break;
                }
                
                // Only the pulse variant shows TIME; both show the delay. Example: no name, number
                // 5, state true, END, delay 10, no pulse gives SYN $OUT[5] = True at END DELAY =
                // 10 ms.
                if (Pulse)
                {
                    pulse = " SYN PULSE ";
                    pulseTimeMessage = " TIME = " + pulseTime.ToInvariantString();
                    ioDelayMessage = " DELAY = " + ioDelay.ToInvariantString() + " ms";
                }
                else
                {
                    pulse = "SYN ";
                    ioDelayMessage = " DELAY = " + ioDelay.ToInvariantString() + " ms";
                }

                return $"{pulse}{signalName} = {ioState}{pulseTimeMessage}{triggerTypeMessage}{ioDelayMessage}";
            }
        }

        public override string Name => Identifier;

        public bool Pulse
        {
            // The cast throws if the Pulse parameter holds null or a non-boolean value.
            get => (bool) ParameterDictionary["Pulse"].Value;
            set => ParameterDictionary["Pulse"].Value = value;
        }
        
        /// <summary>
        /// Null when IoTriggerType holds no string, which hides IoPath.
        /// </summary>
        private string TriggerType => ParameterDictionary["IoTriggerType"].Value as string;


        protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
        {
            // Read on each call, so the generator follows the current Pulse value.
            if (Pulse)
            {
                return new SynPulseCodeGenerator(ParameterDictionary);
            }

            return new SynOutCodeGenerator(ParameterDictionary);
        }

        /// <summary>
        /// Reads and writes the same Pulse parameter as the Pulse property, through the generic
        /// accessors.
        /// </summary>
        public bool SynPulse
        {
            get => GetParameterValue<bool>("Pulse");
            set => SetParameterValue("Pulse", value);
        }

        /// <summary>
        /// Extends the SynPulse parameter set with the Pulse switch, labelled SynOut for false and
        /// SynPulse for true, defaulting to false.
        /// </summary>
        private static IParameterBuilder CreateParameter()
        {
            IParameterBuilder builder = ParameterBuilder.ForSynPulse();
            builder
                .CreateBoolParameter("Pulse")
                .WithAllowedValue(false, "SynOut")
                .WithAllowedValue(true, "SynPulse")
                .WithValue(false);
            return builder;
        }

        /// <summary>
        /// A pulse toggle refreshes PulseTime, IoPath visibility and the provider id.
        /// </summary>
        private void OnPulseChanged(IParameterChangedContext context)
        {
            UpdateTimeAttributes();
            UpdateSynAttributes();
            UpdateProvider();
        }

        private void UpdateProvider()
        {
            if (SynPulse == true)
                ParameterDictionary["IlfProvider"].Value = "belnevel.basistech.inlineforms.logics.out.synpulse";
            else
                ParameterDictionary["IlfProvider"].Value = "belnevel.basistech.inlineforms.logics.out.synout";
        }

        /// <summary>
        /// Trigger type changes leave the provider alone, since it depends only on Pulse.
        /// </summary>
        private void OnTriggerTypeChanged(IParameterChangedContext context)
        {
            UpdateTimeAttributes();
            UpdateSynAttributes();
        }
        
        private void UpdateSynAttributes()
        {
            ParameterDictionary["IoPath"].SetIsVisible(TriggerType == "PATH");
        }

        /// <summary>
        /// PulseTime is both hidden and disabled for KRL when not pulsing.
        /// </summary>
        private void UpdateTimeAttributes()
        {
            ParameterDictionary["PulseTime"].SetIsVisible(Pulse);
            ParameterDictionary["PulseTime"].SetKrlParameterEnabledAttribute(Pulse);
        }
    }
}
