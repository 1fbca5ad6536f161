/*
 * Generates trace start and stop code. GenerateCode validates the parameters first, then wraps
 * them in a TraceParameters object that reads each value once and caches it. For "ON" it writes a
 * FOLD containing a parameters fold and a TraceStart call, and for "OFF" a FOLD containing a
 * parameters fold and TraceStop(). The protected virtual Append and Generate methods let
 * subclasses change individual pieces, while the ON parameters fold stays private.
 */
using System;
using System.Collections.Generic;
using System.Text;
using JetBrains.Annotations;
using BelneVel.Common.ApplicationServices;
using BelneVel.Common.Technology.Commands.Contracts;

namespace BelneVel.Common.Technology.Commands
{
    public class TraceBehaviour : CodeGenerator
    {
        public TraceBehaviour() : this(ParameterBuilder.ForTrace())
        {
        }

        protected TraceBehaviour([NotNull] IEnumerable<ICommandParameterDescription> parameters) : base(parameters)
        {
            // ProviderName is set here because both parameter folds write it into their ";Params"
            // line.
            ProviderName = "belnevel.basistech.inlineforms.traceonoff";
        }

        /// <summary>
        /// Missing parameters throw from CreateAndValidateParameters before any text is written.
        /// The trace type is matched ignoring case, so "on" and "On" both produce the ON branch,
        /// and any other value throws ArgumentException.
        /// </summary>
        public override ICodeGeneratorResult GenerateCode(IEnumerable<ICommandParameter> parameters)
        {
            var codeBuilder = new StringBuilder();
            var parametersObj = new TraceParameters(CreateAndValidateParameters(parameters));
            if (string.Equals(parametersObj.TraceType, "OFF", StringComparison.InvariantCultureIgnoreCase))
            {
                GenerateTraceOff(codeBuilder, parametersObj);
            }
            else if (string.Equals(parametersObj.TraceType, "ON", StringComparison.InvariantCultureIgnoreCase))
            {
                GenerateTraceOn(codeBuilder, parametersObj);
            }
            else
            {
                throw new ArgumentException("Invalid parameter value");
            }

            return new CodeGeneratorResult(codeBuilder.ToString());
        }

        public override IEnumerable<IParameterValidationError> ValidateParameters(IEnumerable<ICommandParameter> parameters)
        {
            foreach(var error in base.ValidateParameters(parameters)) yield return error;

            // This check is case-sensitive, so "on" produces an error here even though
            // GenerateCode accepts it.
            var traceType = parameters.GetParameterValue<string>("TraceType");

            if (traceType != "ON" && traceType != "OFF")
            {
                yield return new ParameterValidationError("TraceType", "InvalidParameterValue", "Invalid parameter value");
            }
        }

        protected virtual void AppendTraceOffParameters(StringBuilder codeBuilder, TraceParameters parameters)
        {
            codeBuilder.AppendLine(";FOLD Parameters ;%{h}");
            codeBuilder.AppendLine(";Params IlfProvider=" + ProviderName + "; IlfCommand=OFF");
            codeBuilder.AppendLine(";ENDFOLD");
        }

        protected virtual void AppendTraceStart(StringBuilder codeBuilder, TraceParameters parameters)
        {
            // The definition gets ".xml" appended, so a definition of "Main" and a name of "Run1"
            // produce TraceStart("Main.xml", "Run1").
            codeBuilder.AppendLine("TraceStart(\"" + parameters.TraceDefinition + ".xml\", \"" + parameters.TraceName + "\")");
        }

        protected virtual void AppendTraceStop(StringBuilder codeBuilder, TraceParameters parameters)
        {
            codeBuilder.AppendLine("TraceStop()");
        }

        protected virtual void GenerateTraceOff(StringBuilder codeBuilder, TraceParameters parameters)
        {
            codeBuilder.AppendLine(";FOLD TRACE OFF ;%{PE}");
            AppendTraceOffParameters(codeBuilder, parameters);
            AppendTraceStop(codeBuilder, parameters);
            codeBuilder.AppendLine(";ENDFOLD");
        }

        protected virtual void GenerateTraceOn(StringBuilder codeBuilder, TraceParameters parameters)
        {
            // The doubled braces in the interpolated string emit a literal "{PE}" marker.
            codeBuilder.AppendLine($";FOLD TRACE ON Def={parameters.TraceDefinition} <{parameters.TraceName}> Iterations={parameters.Iterations} ;%{{PE}}");
            AppendTraceOnParameters(codeBuilder, parameters);
            AppendTraceStart(codeBuilder, parameters);
            codeBuilder.AppendLine(";ENDFOLD");
        }

        private void AppendTraceOnParameters(StringBuilder codeBuilder, TraceParameters parameters)
        {
            codeBuilder.AppendLine(";FOLD Parameters ;%{h}");
            codeBuilder.AppendLine($";Params IlfProvider={ProviderName}; IlfCommand=ON; Landalia.TraceDefinition={parameters.TraceDefinition}; Landalia.TraceName={parameters.TraceName}; Landalia.TraceIterations={parameters.Iterations}");
            codeBuilder.AppendLine(";ENDFOLD");
        }

        /// <summary>
        /// Wraps the validated dictionary and fetches each value on first access only.
        /// </summary>
        protected class TraceParameters
        {
            private string traceType;
            private int? iterations;
            private string traceName;
            private string traceDefinition;

            public TraceParameters([NotNull] IDictionary<string, ICommandParameter> parameters)
            {
                Parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
            }

            public IDictionary<string, ICommandParameter> Parameters { get; }

            /// <summary>
            /// A null result is not cached, so it is fetched again on the next access.
            /// </summary>
            public string TraceType => traceType
                ?? (traceType = Parameters.GetTraceType());

            public string TraceDefinition => traceDefinition
                ?? (traceDefinition = Parameters.GetTraceDefinition());

            public string TraceName => traceName
                ?? (traceName = Parameters.GetTraceName());

            /// <summary>
            /// A nullable backing field caches the count, so it is fetched once even when the value
            /// is 0.
            /// </summary>
            public int Iterations
            {
                get
                {
                    if (!iterations.HasValue)
                    {
                        iterations = Parameters.GetIterations();
                    }
                    return iterations.Value;
                }
            }
        }
    }
}
