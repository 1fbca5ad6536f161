/*
 * Generates a path-triggered digital output switch. The fold text summarises output number, name,
 * state, trigger position and delay, and the content emits one TRIGGER WHEN line. Both callbacks
 * read the same typed values from the context parameters and branch on the trigger type START, END
 * or PATH.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class SynOutCodeGenerator : ExtendableInlineFormCodeGenerator
    {
        public const string IoPathIdentifier = "IoPath";
        public const string IoDelayIdentifier = "IoDelay";
        public const string IoTriggerTypeIdentifier = "IoTriggerType";

        public SynOutCodeGenerator([NotNull] IDictionary<string, ICommandParameter> parameters) 
            : base(parameters)
        {
            RegisterFoldTextCallback(GenerateFoldText);
            RegisterContentCallback(GenerateContent);
        }

        /// <summary>
        /// Builds the default SYN OUT parameter set and passes it to the dictionary constructor.
        /// </summary>
        public SynOutCodeGenerator()
            : this(ParameterBuilder.ForSynOut().ToDictionary())
        {
        }

        private void GenerateContent([NotNull] ICodeGenerationContext context)
        {
            // Produces a single line such as 'TRIGGER WHEN DISTANCE = 0 DELAY = 20 DO $OUT[5] =
            // TRUE' for output 5, state true, a START trigger and a delay of 20.
            using (var scope = context.CreateScope("trigger"))
            {
                int ioNumber = context.Parameters.GetIoNumber();
                bool ioState = context.Parameters.GetIoState();
                string ioTriggerType = context.Parameters.GetIoTriggerType();
                int ioPath = context.Parameters.GetIoPath();
                int ioDelay = context.Parameters.GetIoDelay();

                scope.AppendInScope("triggerwhen", "TRIGGER WHEN");

                using (var distanceScope = scope.CreateScope("triggertype"))
                {
                    // The trigger type is matched case-sensitively. START gives distance 0 and END
                    // gives distance 1. PATH writes the path with a '.0' suffix, so 150 gives
                    // 'PATH = 150.0'. Any other value writes UNSUPPORTED into the line.
                    switch (ioTriggerType)
                    {
                        case "START":
                            distanceScope.AppendInScope("type", " DISTANCE = ");
                            distanceScope.AppendInScope("value", "0");
                            break;
                        case "END":
                            distanceScope.AppendInScope("type", " DISTANCE = ");
                            distanceScope.AppendInScope("value", "1");
                            break;
                        case "PATH":
                            distanceScope.AppendInScope("type", " PATH = ");
                            distanceScope.AppendInScope("value", ioPath.ToInvariantString() + ".0");
                            break;
                        default:
                            distanceScope.AppendInScope("error", "UNSUPPORTED");
                            break;
                    }
                }

                using (var delayScope = scope.CreateScope("delay"))
                {
                    delayScope.AppendInScope("delay", " DELAY = ");
                    delayScope.AppendInScope("value", ioDelay.ToInvariantString() ?? string.Empty);
                }

                using (var setScope = scope.CreateScope("do"))
                {
                    setScope.AppendInScope("do", " DO ");
                    setScope.AppendInScope("target", $"$OUT[{ioNumber}]");
                    setScope.AppendInScope("equal", " = ");
                    // The boolean state is written as TRUE or FALSE.
                    setScope.AppendInScope("value", ioState ? "TRUE" : "FALSE");
                }

                scope.AppendLine();
            }
        }

        private void GenerateFoldText([NotNull] ICodeGenerationContext context)
        {
            int ioNumber = context.Parameters.GetIoNumber();
            string ioName = context.Parameters.GetIoName();
            bool ioState = context.Parameters.GetIoState();
            string ioTriggerType = context.Parameters.GetIoTriggerType();
            int ioPath = context.Parameters.GetIoPath();
            int ioDelay = context.Parameters.GetIoDelay();
            // State is interpolated from a bool, so it reads True or False, for example "SYN OUT 5
            // 'Lamp' State=True at START Delay=20 ms ".
            context.Append($"SYN OUT {ioNumber} '{ioName}' State={ioState}");

            switch (ioTriggerType)
            {
                case "START":
                    context.Append(" at START");
                    break;
                case "END":
                    context.Append(" at END");
                    break;
                case "PATH":
                    // For PATH triggers, the fold shows the path as whole millimetres without the
                    // '.0' used in the content.
                    context.Append($" PATH={ioPath} mm");
                    break;
                default:
                    context.Append("UNSUPPORTED");
                    break;
            }

            context.Append($" Delay={ioDelay} ms");
            context.Append($" ");
        }
    }
}
