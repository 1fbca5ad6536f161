/*
 * Checks TraceCommand's code generation. With default parameters filled in, it writes the TRACE ON
 * fold and the TraceStart call. With a required value missing, TraceBehaviour reports the gap and
 * GenerateCode throws.
 */
using System.Linq;
using BelneVel.Common.Technology.Commands;
using Xunit;

namespace Technology.Tests
{
    public class TraceCommandTests
    {
        [Fact]
        public void TraceOnCommandFromDefaultParametersGeneratesTraceStartFold()
        {
            // As the trace inline form generates its code.
            var command = new TraceCommand();
            var parameters = command.Parameters.GetDefaultParameters();
            parameters.SetParameterValue("TraceType", "ON");
            parameters.SetParameterValue("TraceDefinition", "Def1");
            parameters.SetParameterValue("TraceName", "Run1");
            parameters.SetParameterValue("Iterations", 3);

            string code = command.GenerateCode(parameters).Code;

            Assert.Contains(";FOLD TRACE ON Def=Def1 <Run1> Iterations=3 ;%{PE}", code);
            // The trace definition name gets the .xml extension in the generated call, while the
            // trace name is passed unchanged.
            Assert.Contains("TraceStart(\"Def1.xml\", \"Run1\")", code);
        }

        [Fact]
        public void MissingRequiredValueIsReportedAndRejected()
        {
            var command = new TraceCommand();
            // These parameters carry no TraceType value, which both checks below depend on.
            var parameters = command.Parameters.GetCommandParameters();

            var errors = new TraceBehaviour().ValidateParameters(parameters).ToList();
            Assert.Contains(errors, e => e.ParameterName == "TraceType" && e.ErrorKey == "MissingRequiredParameterValue");

            var ex = Assert.Throws<MissingParameterValueException>(() => command.GenerateCode(parameters));
            // The exception lists only TraceType as missing.
            Assert.Equal(new[] { "TraceType" }, ex.ParameterNames);
        }
    }
}
