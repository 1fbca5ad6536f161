/*
 * Checks that the analog in and out transformers keep working after refusing a statement. Each
 * test first passes one transformer an Off-mode statement with an empty signal name and expects
 * ImpossibleTransformationException. It then passes the same instance a statement for SIG1. The
 * mocked context records every appended line, so the assertion also shows that the refused
 * statement appended nothing before throwing.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using LanviTix.Programming.Statements;
using LanviTix.Programming.Statements.Transformation;
using LanviTix.ProgrammingCore.Transformation.KrlToModel;
using LanviTix.ProgrammingCore.Transformation.ModelToKrl;
using Moq;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 094's analog input and output transformers written to KRL: a statement whose text does not
    /// parse is refused, and the next valid statement on the same transformer is still written.
    /// </summary>
    public class AnalogStatementTransformerTests
    {
        [Fact]
        public void AnalogInputAfterAnInvalidOneIsStillWritten()
        {
            var lines = new List<string>();
            // One instance serves both calls, so anything the failed call leaves behind would show
            // in the second call's output.
            var transformer = new AnalogInStatementTransformer();

            Assert.Throws<ImpossibleTransformationException>(() => transformer.TransformToKrl(AnalogIn(string.Empty), Context(lines)));
            transformer.TransformToKrl(AnalogIn("SIG1"), Context(lines));

            // Mode Off with signal SIG1 gives exactly one line, with the keyword, mode and signal
            // name in that order.
            Assert.Equal(new[] { "ANIN OFF SIG1" }, lines);
        }

        [Fact]
        public void AnalogOutputAfterAnInvalidOneIsStillWritten()
        {
            var lines = new List<string>();
            var transformer = new AnalogOutStatementTransformer();

            Assert.Throws<ImpossibleTransformationException>(() => transformer.TransformToKrl(AnalogOut(string.Empty), Context(lines)));
            transformer.TransformToKrl(AnalogOut("SIG1"), Context(lines));

            // The out transformer writes the same mode and signal after its own ANOUT keyword.
            Assert.Equal(new[] { "ANOUT OFF SIG1" }, lines);
        }

        private static AnalogInStatement AnalogIn(string signalName)
        {
            var statement = new AnalogInStatement();
            statement.Mode = IoMode.Off;
            statement.SignalName = signalName;
            return statement;
        }

        private static AnalogOutStatement AnalogOut(string signalName)
        {
            var statement = new AnalogOutStatement();
            statement.Mode = IoMode.Off;
            statement.SignalName = signalName;
            return statement;
        }

        /// <summary>
        /// Each call builds a new context mock, but all of them append to the one list passed in,
        /// so both transformer calls write into the same record.
        /// </summary>
        private static ILanviTixStatementTransformationContext Context(List<string> lines)
        {
            var context = new Mock<ILanviTixStatementTransformationContext>();
            context.Setup(c => c.Append(It.IsAny<string>())).Callback<string>(lines.Add);
            return context.Object;
        }
    }
}
