/*
 * Checks what KrlModel builds from a small DEFDAT/DEF pair: the data list's declarations and
 * initial values, the statement tree of the main function, syntax errors with their lines, and
 * clones of external pointer declarations. Each test makes its own KrlModel over a
 * SwallowErrorsStrategy and reads any parse errors back from that strategy. Dat and Src are
 * internal, so other tests in the assembly can share them.
 */
using System.Linq;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using BelneVel.Krl2.ErrorHandling;
using Xunit;

namespace Krl.Tests
{
    public class Krl2ModelTests
    {
        /// <summary>
        /// The declarations are COUNTER, SPEED and XP1 in that order, and the tests index them as
        /// 0, 1 and 2.
        /// </summary>
        internal const string Dat =
            "DEFDAT PROG\r\n" +
            "DECL INT COUNTER=5\r\n" +
            "DECL REAL SPEED=1.5\r\n" +
            "DECL E6POS XP1={X 10.0,Y 20.0,Z 30.0,A 0.0,B 0.0,C 0.0}\r\n" +
            "ENDDAT\r\n";

        /// <summary>
        /// The source covers a local declaration, PTP, LIN with C_DIS, an IF with an assignment and
        /// a LOOP with EXIT.
        /// </summary>
        internal const string Src =
            "DEF PROG( )\r\n" +
            "  DECL INT I\r\n" +
            "  PTP XP1\r\n" +
            "  LIN XP1 C_DIS\r\n" +
            "  IF COUNTER > 5 THEN\r\n" +
            "    SPEED = 2.0\r\n" +
            "  ENDIF\r\n" +
            "  LOOP\r\n" +
            "    I = I + 1\r\n" +
            "    EXIT\r\n" +
            "  ENDLOOP\r\n" +
            "END\r\n";

        [Fact]
        public void ParsesSrcAndDatIntoTheModel()
        {
            var errors = new SwallowErrorsStrategy();
            var model = new KrlModel(errors);
            model.Parse("PROG.DAT", Dat);
            var module = model.Parse("PROG.SRC", Src);

            // On failure the message lists every error as "line: text".
            Assert.False(errors.HasErrors, string.Join("; ", errors.Errors.Select(e => e.Line + ": " + e.Text)));
            var declarations = module.DeclarationList.OfType<IVariableDeclaration>().ToList();
            Assert.Equal(new[] { "COUNTER", "SPEED", "XP1" }, declarations.Select(d => d.GetIds().Single().Name));
            // ToKrl writes the initial value back as KRL text, "5" for COUNTER=5.
            Assert.Equal("5", declarations[0].Constant.ToKrl());

            var function = module.SourceFile.MainFunction;
            Assert.Equal("PROG", function.Name);
            // Empty lines are statements in the tree too; without this filter, indices 0 to 4
            // would not be DECL, PTP, LIN, IF and LOOP.
            var statements = function.Statements.Where(s => !(s is IKrlEmptyLine)).ToList();
            Assert.IsAssignableFrom<IVariableDeclaration>(statements[0]);
            Assert.IsAssignableFrom<IKrlPtpStatement>(statements[1]);
            var lin = Assert.IsAssignableFrom<IKrlLinStatement>(statements[2]);
            Assert.Equal(BlendingParameters.C_Dis, lin.FirstBlendingParameter);
            var ifStatement = Assert.IsAssignableFrom<IKrlIf>(statements[3]);
            // The Then block is filtered the same way, so the first real statement, SPEED = 2.0,
            // is the one checked.
            Assert.IsAssignableFrom<IKrlAssignment>(ifStatement.Then.Statements.OfType<IKrlStatement>().First(s => !(s is IKrlEmptyLine)));
            Assert.IsAssignableFrom<IKrlLoop>(statements[4]);
        }

        [Fact]
        public void DatValuesAreReadAsManagedValues()
        {
            var module = new KrlModel(new SwallowErrorsStrategy()).Parse("PROG.DAT", Dat);
            var declarations = module.DeclarationList.OfType<IVariableDeclaration>().ToList();

            // GetDataValue converts each initial value to a managed type: 5 to an int and 1.5 to a
            // double.
            Assert.Equal(5, declarations[0].GetDataValue<int>());
            Assert.Equal(1.5, declarations[1].GetDataValue<double>());
            var pos = declarations[2].GetDataValue<IKrlE6Pos>();
            Assert.IsType<KrlE6Pos>(pos);
            Assert.Equal(20.0, pos.Y);
            // XP1's aggregate gives no E1, so that axis reads as null rather than 0.
            Assert.Null(pos.E1);
        }

        [Fact]
        public void ReportsSyntaxErrorWithItsLine()
        {
            var errors = new SwallowErrorsStrategy();
            new KrlModel(errors).Parse("BAD.SRC", "DEF BAD( )\r\n  PTP XP1\r\n  IF THEN\r\n  ENDIF\r\nEND\r\n");

            Assert.True(errors.HasErrors);
            // GetErrors returns only the errors recorded for the named file.
            Assert.Contains(errors.GetErrors("BAD.SRC"), e => e.Line == 3);
        }

        /// <summary>
        /// The external function and program pointers of a data file are copied like the other
        /// declarations: each copy is a pointer again and writes the same text.
        /// </summary>
        [Fact]
        public void ExternalPointerDeclarationsAreCloned()
        {
            var errors = new SwallowErrorsStrategy();
            var module = new KrlModel(errors).Parse("POINTERS.DAT",
                "DEFDAT POINTERS\r\n" +
                "EXTFCTP BOOL STRCOMP(CHAR STRCOMP[2047] :IN,CHAR STRCOMP2[2047] :IN)\r\n" +
                "EXTP ERR_CLEAR(ERROR_T PERR :OUT)\r\n" +
                "ENDDAT\r\n");

            Assert.False(errors.HasErrors, string.Join("; ", errors.Errors.Select(e => e.Line + ": " + e.Text)));
            var functionPointer = Assert.Single(module.DeclarationList.OfType<IKrlExternalFunctionPointer>());
            var programPointer = Assert.Single(module.DeclarationList.OfType<IKrlExternalProgramPointer>());

            // Each clone must again be a pointer of the same kind and write exactly the same KRL
            // text as its original.
            Assert.Equal(functionPointer.ToKrl(), Assert.IsAssignableFrom<IKrlExternalFunctionPointer>(functionPointer.Clone()).ToKrl());
            Assert.Equal(programPointer.ToKrl(), Assert.IsAssignableFrom<IKrlExternalProgramPointer>(programPointer.Clone()).ToKrl());
        }
    }
}
