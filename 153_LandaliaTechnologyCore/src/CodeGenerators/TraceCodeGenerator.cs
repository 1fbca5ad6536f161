/*
 * Generates trace start and stop commands. An initialization callback reads TraceType once, stores
 * On or Off in the generation context, and switches which parameters are required or enabled. The
 * fold-text and content callbacks read that stored command back with GetValue, so initialization
 * has to run before them. On writes a fold like 'TRACE ON Def=... <name> Iterations=...' and a
 * TraceStart call with the quoted file and trace names. Off writes 'TRACE OFF' and an empty
 * TraceStop() call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.DataModel;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class TraceCodeGenerator : ExtendableInlineFormCodeGenerator
    {
        /// <summary>
        /// TraceName is indexed directly during initialization, while the definition and iterations
        /// parameters are looked up through GetParameter and may be absent.
        /// </summary>
        public const string TraceDefinitionIdentifier = "TraceDefinition";
        public const string TraceIterationsIdentifier = "TraceIterations";
        public const string TraceNameIdentifier = "TraceName";
        public const string TraceTypeIdentifier = "TraceType";

        public TraceCodeGenerator() : this(ParameterBuilder.ForTrace().ToDictionary())
        {
        }

        public TraceCodeGenerator([NotNull] IDictionary<string, ICommandParameter> parameters) : base(parameters)
        {
            RegisterInitializationCallback(OnCodeGenerationStarted);
            RegisterFoldTextCallback(GenerateFoldText);
            RegisterContentCallback(GenerateContent);
        }

        /// <summary>
        /// Produces 'TraceStop()'. The empty 'parameters' scope mirrors the one in the On content,
        /// so both calls have the same scope names.
        /// </summary>
        private static void GenerateOffContent(ICodeGenerationContext context)
        {
            using (var offContext = context.CreateScope("off"))
            {
                offContext.AppendInScope("function", "TraceStop");
                offContext.AppendInScope("openBracket", "(");
                using (offContext.CreateScope("parameters"))
                {
                }
                offContext.AppendInScope("closeBracket", ")");
                offContext.AppendLine();
            }
        }

        private void GenerateContent(ICodeGenerationContext context)
        {
            // The enum has only these two values, so every stored command produces content.
            switch (context.GetValue<TraceCommand>())
            {
                case TraceCommand.Off:
                    GenerateOffContent(context);
                    break;
                case TraceCommand.On:
                    GenerateOnContent(context);
                    break;
            }
        }

        private void GenerateFoldText(ICodeGenerationContext foldTextContext)
        {
            foldTextContext.AppendInScope("keyword", "TRACE");
            foldTextContext.AppendInScope("separator", " ");
            switch (foldTextContext.GetValue<TraceCommand>())
            {
                case TraceCommand.Off:
                    foldTextContext.AppendInScope("command", "OFF");
                    break;
                case TraceCommand.On:
                    foldTextContext.AppendInScope("command", "ON");
                    // For example, definition 'Def1', name 'Run' and 3 iterations give 'TRACE ON
                    // Def=Def1 <Run> Iterations=3 '.
                    using (var traceDefinition = foldTextContext.CreateScope("traceDefinition"))
                    {
                        traceDefinition.Append(" ");
                        traceDefinition.AppendInScope("label", "Def");
                        traceDefinition.AppendInScope("equal", "=");
                        traceDefinition.AppendInScope(
                            "name",
                            ParameterDictionary.GetTraceDefinition());
                    }

                    using (var traceName = foldTextContext.CreateScope("traceName"))
                    {
                        traceName.Append(" ");
                        traceName.AppendInScope("openBracket", "<");
                        traceName.AppendInScope(
                            "name",
                            ParameterDictionary.GetTraceName());
                        traceName.AppendInScope("closeBracket", ">");
                    }

                    using (var traceIterations = foldTextContext.CreateScope("traceIterations"))
                    {
                        traceIterations.Append(" ");
                        traceIterations.AppendInScope("label", "Iterations");
                        traceIterations.AppendInScope("equal", "=");
                        traceIterations.AppendInScope(
                            "value",
                            ParameterDictionary.GetIterations().ToString());
                    }

                    break;
            }

            // This trailing space is appended for both commands.
            foldTextContext.Append(" ");
        }

        private void GenerateOnContent(ICodeGenerationContext context)
        {
            using (var contentContext = context.CreateScope("on"))
            {
                contentContext.AppendInScope("function", "TraceStart");
                contentContext.AppendInScope("openBracket", "(");
                using (var parameters = contentContext.CreateScope("parameters"))
                {
                    // This scope is opened on contentContext, so the quoted file name sits beside
                    // the 'parameters' scope rather than inside it. The separator and the trace
                    // name go into 'parameters'.
                    using (var traceDefinition = contentContext.CreateScope("traceDefinition"))
                    {
                        traceDefinition.Append("\"");
                        traceDefinition.AppendInScope(
                            "traceFileName",
                            ParameterDictionary.GetTraceDefinition());
                        // The supplied fallback yields '.xml', so definition 'Def1' becomes
                        // "Def1.xml" unless a TraceFileExtension parameter gives another value.
                        traceDefinition.AppendInScope(
                            "traceFileExtension",
                            GetParameterValue(
                                "TraceFileExtension",
                                p => ".xml"));
                        traceDefinition.Append("\"");
                    }

                    parameters.AppendInScope("separator", ", ");

                    // Completes the call, for example TraceStart("Def1.xml", "Run").
                    parameters.AppendInScope(
                        "traceName",
                        "\"" + ParameterDictionary.GetTraceName() + "\"");
                }

                contentContext.AppendInScope("closeBracket", ")");
                contentContext.AppendLine();
            }
        }

        private void OnCodeGenerationStarted(ICodeGenerationInitializationContext context)
        {
            // Only 'ON', in any casing, selects On. Any other or missing type, null included,
            // means Off.
            var traceCommand = string.Equals(ParameterDictionary.GetTraceType(), "ON", StringComparison.OrdinalIgnoreCase)
                ? TraceCommand.On
                : TraceCommand.Off;

            // Stored in the context so the fold-text and content callbacks can read it back.
            context.SetValue(traceCommand);

            var isRequired = traceCommand == TraceCommand.On;

            // Indexed directly, so a dictionary without TraceName throws here. The definition and
            // iterations parameters below are skipped when absent because of the null-conditional
            // calls.
            context.Parameters[TraceNameIdentifier].SetIsRequired(isRequired);
            context.Parameters[TraceNameIdentifier].SetKrlParameterEnabledAttribute(isRequired);

            ICommandParameter traceDefinitionParameter =
                GetParameter(TraceDefinitionIdentifier);
            traceDefinitionParameter?.SetIsRequired(isRequired);
            traceDefinitionParameter?.SetKrlParameterEnabledAttribute(isRequired);

            ICommandParameter traceIterationsParameter =
                GetParameter(TraceIterationsIdentifier);
            // Iterations are only enabled or disabled and are never marked required.
            traceIterationsParameter?.SetKrlParameterEnabledAttribute(isRequired);
        }

        private enum TraceCommand
        {
            On,
            Off
        }
    }
}
