/*
 * Checks the KRL interpreter end to end. Each test wraps a KRL body into the CALC program and
 * parses it against a fixed data list. It then runs the program, or selects a line first, and
 * reads data-list variables back out of the module's memory scope. Load keeps the parsed module in
 * a field, so Get reads correctly only for the interpreter made by the most recent Load. Tests
 * assert on SUM, COUNT, AVG and BIG because these live in the module scope that Get reads.
 */
using System.Threading;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Memory;
using Xunit;

namespace Krl.Tests
{
    public class KrlInterpreterTests
    {
        /// <summary>
        /// Data list shared by every test. All variables start at zero or FALSE, so each assertion
        /// counts from a known state, and DIVISOR stays 0 for the division test.
        /// </summary>
        private const string Dat =
            "DEFDAT CALC\r\n" +
            "DECL INT SUM=0\r\n" +
            "DECL INT COUNT=0\r\n" +
            "DECL REAL AVG=0.0\r\n" +
            "DECL BOOL BIG=FALSE\r\n" +
            "DECL INT DIVISOR=0\r\n" +
            "ENDDAT\r\n";

        private IKrlModule module;

        /// <summary>
        /// Loads the program and executes it before returning. Use Load instead when a line must be
        /// selected before execution.
        /// </summary>
        private IKrlInterpreter Run(string body)
        {
            var interpreter = Load(body);
            interpreter.Execute(CancellationToken.None);
            return interpreter;
        }

        private IKrlInterpreter Load(string body)
        {
            var model = new KrlModel(new ThrowOnErrorStrategy());
            // The data list is parsed into the same model before the source, so CALC and HIT can
            // use SUM, COUNT and the others without declaring them.
            model.Parse("CALC.DAT", Dat);
            // The body follows DEF CALC( ) directly, and the function TWICE and subprogram HIT
            // come after END, so the body's lines keep their positions in the source whatever
            // follows them.
            module = model.Parse("CALC.SRC", "DEF CALC( )\r\n" + body + "END\r\n" +
                "DEFFCT INT TWICE(X:IN)\r\n  INT X\r\n  RETURN X * 2\r\nENDFCT\r\n" +
                "DEF HIT( )\r\n  SUM = SUM + 1\r\nEND\r\n");
            // Builds and initializes an interpreter for the source file's main function without
            // executing anything yet.
            return KrlInterpreterBuilder.ForFunction(module.SourceFile.MainFunction).BuildAndInitialize();
        }

        private T Get<T>(IKrlInterpreter interpreter, string name)
        {
            // Reads a data-list variable through the scope of the module stored by the last Load,
            // as type T.
            return interpreter.MemoryManager.GetModuleScope(module).GetValue<T>(name, Requesters.Default);
        }

        [Fact]
        public void RunsVariablesArithmeticLoopsBranchesAndCalls()
        {
            // Trace: the FOR adds 1+2+3+4, so SUM = 10. The WHILE stops at COUNT = 3. TWICE(3)
            // returns 6, so SUM = 16. AVG = 16 / 4.0 = 4.0. Since 16 > 10 the THEN branch runs and
            // BIG = TRUE.
            var interpreter = Run(
                "  DECL INT I\r\n" +
                "  FOR I = 1 TO 4\r\n" +
                "    SUM = SUM + I\r\n" +
                "  ENDFOR\r\n" +
                "  WHILE COUNT < 3\r\n" +
                "    COUNT = COUNT + 1\r\n" +
                "  ENDWHILE\r\n" +
                "  SUM = SUM + TWICE(COUNT)\r\n" +
                "  AVG = SUM / 4.0\r\n" +
                "  IF SUM > 10 THEN\r\n" +
                "    BIG = TRUE\r\n" +
                "  ELSE\r\n" +
                "    BIG = FALSE\r\n" +
                "  ENDIF\r\n");

            Assert.Equal(InterpreterExecutionState.End, interpreter.State);
            Assert.Equal(16, Get<int>(interpreter, "SUM"));
            Assert.Equal(3, Get<int>(interpreter, "COUNT"));
            Assert.Equal(4.0, Get<double>(interpreter, "AVG"));
            Assert.True(Get<bool>(interpreter, "BIG"));
        }

        [Fact]
        public void DivisionByZeroIsRaisedAsInterpreterError()
        {
            // DIVISOR is 0 from the data list, so the division fails at run time. ThrowsAny
            // accepts any subclass of InterpreterException, and only its ErrorType is pinned.
            var error = Assert.ThrowsAny<InterpreterException>(() => Run("  SUM = 7 / DIVISOR\r\n"));
            Assert.Equal(ErrorType.DivisionByZero, error.ErrorType);
        }

        [Fact]
        public void SwriteMovesTheOffsetPastTheWrittenText()
        {
            // Each SWRITE writes at OFS and advances it by the written length: 0 → 2 after "AB",
            // then 2 → 4 after "CD". So COUNT is 4 and TXT reads ABCD.
            var interpreter = Run(
                "  STRUC STATE_T INT HITS, INT LENGTH\r\n" +
                "  DECL STATE_T ST\r\n" +
                "  DECL CHAR TXT[10]\r\n" +
                "  DECL INT OFS\r\n" +
                "  OFS = 0\r\n" +
                "  SWRITE(TXT[], ST, OFS, \"AB\")\r\n" +
                "  SWRITE(TXT[], ST, OFS, \"CD\")\r\n" +
                "  COUNT = OFS\r\n" +
                "  BIG = TXT[] == \"ABCD\"\r\n");

            Assert.Equal(4, Get<int>(interpreter, "COUNT"));
            Assert.True(Get<bool>(interpreter, "BIG"));
        }

        [Fact]
        public void SwriteWritesAWholeStringValue()
        {
            // With a %s format the argument "ABC" is written in full, three characters, moving OFS
            // from 0 to 3.
            var interpreter = Run(
                "  STRUC STATE_T INT HITS, INT LENGTH\r\n" +
                "  DECL STATE_T ST\r\n" +
                "  DECL CHAR TXT[10]\r\n" +
                "  DECL INT OFS\r\n" +
                "  OFS = 0\r\n" +
                "  SWRITE(TXT[], ST, OFS, \"%s\", \"ABC\")\r\n" +
                "  COUNT = OFS\r\n" +
                "  BIG = TXT[] == \"ABC\"\r\n");

            Assert.Equal(3, Get<int>(interpreter, "COUNT"));
            Assert.True(Get<bool>(interpreter, "BIG"));
        }

        [Fact]
        public void NotEqualOnCharArraysComparesTheText()
        {
            // TXT has four characters but only three are assigned. For BIG to be FALSE, <> must
            // compare the text rather than every element of the array.
            var interpreter = Run(
                "  DECL CHAR TXT[4]\r\n" +
                "  TXT[] = \"ABC\"\r\n" +
                "  BIG = TXT[] <> \"ABC\"\r\n");

            Assert.False(Get<bool>(interpreter, "BIG"));
        }

        [Fact]
        public void InterruptIsRaisedOnlyWhenItsConditionTurnsTrue()
        {
            // COUNT = 1 turns COUNT > 0 from false to true, and HIT runs once, taking SUM from 0
            // to 1. COUNT = 2 keeps the condition true, and SUM staying at 1 shows there is no
            // second raise.
            var interpreter = Run(
                "  INTERRUPT DECL 3 WHEN COUNT > 0 DO HIT()\r\n" +
                "  INTERRUPT ON 3\r\n" +
                "  COUNT = 1\r\n" +
                "  COUNT = 2\r\n");

            Assert.Equal(InterpreterExecutionState.End, interpreter.State);
            Assert.Equal(1, Get<int>(interpreter, "SUM"));
        }

        [Fact]
        public void SelectedLineInWhileSkipsTheEarlierLoopsOfItsBody()
        {
            // Loaded without running so that a line can be selected before execution.
            var interpreter = Load(
                "  DECL INT I\r\n" +
                "  WHILE COUNT < 1\r\n" +
                "    FOR I = 1 TO 2\r\n" +
                "      SUM = SUM + 10\r\n" +
                "    ENDFOR\r\n" +
                "    FOR I = 1 TO 3\r\n" +
                "      SUM = SUM + 1\r\n" +
                "    ENDFOR\r\n" +
                "    COUNT = COUNT + 1\r\n" +
                "  ENDWHILE\r\n");

            // Execution starts at the selected line inside the WHILE. SUM ending at 4 shows the
            // first FOR, which adds 10 per pass, never ran. COUNT of 1 shows the WHILE body was
            // not repeated.
            interpreter.SelectLine(8);
            interpreter.Execute(CancellationToken.None);

            Assert.Equal(InterpreterExecutionState.End, interpreter.State);
            Assert.Equal(1, Get<int>(interpreter, "COUNT"));
            Assert.Equal(4, Get<int>(interpreter, "SUM"));
        }
    }
}
