/*
 * Generates the KRL for a synchronized pulse: a fold header that summarizes the settings, and a
 * 'TRIGGER WHEN ... DO PULSE(...)' line. Both callbacks registered in the constructor read the
 * same IO parameters from the context, so the fold text and the code agree. The trigger type
 * selects a DISTANCE or PATH clause, and any other value emits an UNSUPPORTED marker instead of
 * throwing. Every fragment of the content is appended in a named scope, which gives each piece of
 * the generated line its own label.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.DataModel;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class SynPulseCodeGenerator : ExtendableInlineFormCodeGenerator
    {
        public const string IoPathIdentifier = "IoPath";
        public const string IoDelayIdentifier = "IoDelay";
        public const string IoTriggerTypeIdentifier = "IoTriggerType";

        /// <summary>
        /// Both callbacks are attached here, and the parameterless constructor chains to this one,
        /// so every instance gets them.
        /// </summary>
        public SynPulseCodeGenerator([NotNull] IDictionary<string, ICommandParameter> parameters) : base(parameters)
        {
            RegisterFoldTextCallback(GenerateFoldText);
            RegisterContentCallback(GenerateContent);
        }

        /// <summary>
        /// Builds the default SynPulse parameter set and passes it to the main constructor, so the
        /// callbacks are registered in this case as well.
        /// </summary>
        public SynPulseCodeGenerator() : this(ParameterBuilder.ForSynPulse().ToDictionary())
        {
        }

        private void GenerateContent(ICodeGenerationContext context)
        {
            // All parts of the trigger line live under a 'trigger' scope. The values come from the
            // context's parameters, not from the generator's own dictionary.
            using (var contentContext = context.CreateScope("trigger"))
            {
                var outputNumber = context.Parameters.GetIoNumber();
                var targetState = context.Parameters.GetIoState();
                var triggerType = context.Parameters.GetIoTriggerType();
                var path = context.Parameters.GetIoPath();
                var delay = context.Parameters.GetIoDelay();
                var pulseTime = context.Parameters.GetPulseTimeAsString();

                contentContext.AppendInScope("triggerwhen", "TRIGGER WHEN");

                using (var triggerTypeContext = contentContext.CreateScope("triggertype"))
                {
                    // START and END map to DISTANCE 0 and 1, so END yields ' DISTANCE = 1'. PATH
                    // writes the path as invariant text with '.0' appended, so a path of 25 gives
                    // ' PATH = 25.0'.
                    switch (triggerType)
                    {
                        case "START":
                            triggerTypeContext.AppendInScope("type", " DISTANCE = ");
                            triggerTypeContext.AppendInScope("value", "0");
                            break;
                        case "END":
                            triggerTypeContext.AppendInScope("type", " DISTANCE = ");
                            triggerTypeContext.AppendInScope("value", "1");
                            break;
                        case "PATH":
                            triggerTypeContext.AppendInScope("type", " PATH = ");
                            triggerTypeContext.AppendInScope("value", path.ToInvariantString() + ".0");
                            break;
                        default:
                            // An unknown trigger type produces an 'UNSUPPORTED' fragment in an
                            // error scope rather than an exception, so the rest of the line is
                            // still generated.
                            triggerTypeContext.AppendInScope("error", "UNSUPPORTED");
                            break;
                    }
                }

                using (var delayContext = contentContext.CreateScope("delay"))
                {
                    delayContext.AppendInScope("delay", " DELAY = ");
                    // If the delay conversion yields null, the value is empty and ' DELAY = ' is
                    // left with nothing after it.
                    delayContext.AppendInScope("value", delay.ToInvariantString() ?? "");
                }

                using (var doContext = contentContext.CreateScope("do"))
                {
                    doContext.AppendInScope("do", " DO ");
                    doContext.AppendInScope("functionname", "PULSE");
                    doContext.AppendInScope("openingbraket", "(");
                    // For example, output 5, target state true and pulse time '0.5' produce ' DO
                    // PULSE($OUT[5], TRUE, 0.5)'.
                    doContext.AppendInScope("parameter1", $"$OUT[{outputNumber}]");
                    doContext.AppendInScope("comma1", ", ");
                    doContext.AppendInScope("parameter2", targetState ? "TRUE" : "FALSE");
                    doContext.AppendInScope("comma2", ", ");
                    doContext.AppendInScope("parameter3", pulseTime ?? "");
                    doContext.AppendInScope("closingbraket", ")");
                }

                // Ends the generated TRIGGER statement with a line break.
                contentContext.AppendLine();
            }
        }

        private void GenerateFoldText(ICodeGenerationContext context)
        {
            var outputNumber = context.Parameters.GetIoNumber();
            var path = context.Parameters.GetIoPath();
            var delay = context.Parameters.GetIoDelay();
            var outputName = context.Parameters.GetIoName();
            var targetStateString = context.Parameters.GetIoState();
            var triggerType = context.Parameters.GetIoTriggerType();
            var pulseTime = context.Parameters.GetPulseTimeAsString();

            // The header reads, for example, "SYN PULSE 5 'Out5' State=True Time=0.5 sec",
            // followed by the trigger position and the delay.
            context.Append(
                $"SYN PULSE {outputNumber} '{outputName}' State={targetStateString} Time={pulseTime} sec");

            switch (triggerType)
            {
                case "START":
                    context.Append(" at START");
                    break;
                case "END":
                    context.Append(" at END");
                    break;
                case "PATH":
                    context.Append($" PATH={path} mm");
                    break;
                default:
                    context.Append("UNSUPPORTED");
                    break;
            }

            // Closes with the delay in milliseconds and a trailing space, for example ' Delay=100
            // ms '.
            context.Append($" Delay={delay} ms");
            context.Append(" ");
        }
    }
}
