/*
 * Parses program and data parts through KrlModel and checks the syntax tree, the reported errors
 * and the values derived from it. Each test builds a fresh MessageHandler and KrlModel, adds one
 * or two parts by path, and asserts there are no errors before reading the module back with
 * GetModule under the same path. A .src and a .dat part with the same base name end up in one
 * module. KrlModuleModelManager turns that module's data declarations into typed variables, and
 * SwitchEnumAnalyser inspects its statements.
 */
using System;
using System.Linq;
using BelneVel.Krl;
using BelneVel.Krl.Analysers;
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.Krl.Messenger;
using BelneVel.Krl.Parsing;
using Xunit;

namespace Krl.Tests
{
    public class KrlModelParsingTests
    {
        /// <summary>
        /// Program part with one statement of each kind the first test checks, in this order. Every
        /// line ends with CR LF, and the closing ELSE, ENDIF, ENDLOOP, ENDWHILE and ENDFOR lines do
        /// not become statements of the main function.
        /// </summary>
        private const string Src =
            "&ACCESS RVP\r\n" +
            "DEF Prog( )\r\n" +
            "  DECL INT i\r\n" +
            "  PTP HOME\r\n" +
            "  LIN P1 C_DIS\r\n" +
            "  PTP {A1 0, A2 -90}\r\n" +
            "  IF counter > 5 THEN\r\n" +
            "    speed = 1.5\r\n" +
            "  ELSE\r\n" +
            "    speed = 2\r\n" +
            "  ENDIF\r\n" +
            "  LOOP\r\n" +
            "    EXIT\r\n" +
            "  ENDLOOP\r\n" +
            "  WHILE i < 10\r\n" +
            "    i = i + 1\r\n" +
            "  ENDWHILE\r\n" +
            "  FOR i = 1 TO 10\r\n" +
            "    WAIT SEC 0.5\r\n" +
            "  ENDFOR\r\n" +
            "  $OUT[3] = TRUE\r\n" +
            "END\r\n";

        /// <summary>
        /// Data part for the same module: a GLOBAL integer, a real, a STRUC type with a value, an
        /// ENUM type with a value, and an array whose element 2 is set by a separate assignment
        /// line. The SWITCH test reuses it for the MODE_T values.
        /// </summary>
        private const string Dat =
            "&ACCESS RVP\r\n" +
            "DEFDAT Prog PUBLIC\r\n" +
            "DECL GLOBAL INT counter = 5\r\n" +
            "DECL REAL speed = 1.5\r\n" +
            "STRUC POINT2 REAL X, Y\r\n" +
            "DECL POINT2 corner = {X 1.0, Y -2.0}\r\n" +
            "ENUM MODE_T fast, slow\r\n" +
            "DECL MODE_T mode = #slow\r\n" +
            "DECL INT counts[3]\r\n" +
            "counts[2] = 7\r\n" +
            "ENDDAT\r\n";

        /// <summary>
        /// Drops EmptyLine statements so that index positions and Single() only see real
        /// statements. For Src the filtered main body starts with the DECL at index 0 and ends with
        /// the $OUT assignment at index 8.
        /// </summary>
        private static Statement[] Body(System.Collections.Generic.IEnumerable<Statement> statements)
        {
            return statements.Where(s => !(s is EmptyLine)).ToArray();
        }

        [Fact]
        public void SrcAndDatParseIntoModuleAndDataVariables()
        {
            var handler = new MessageHandler();
            var model = new KrlModel(handler);
            // Both parts share the base name Prog, so the .dat declarations join the module that
            // is later fetched by its .src path.
            model.AddModulePart(Src, "R1/Program/Prog.src");
            model.AddModulePart(Dat, "R1/Program/Prog.dat");

            Assert.False(handler.HasErrors, handler.GetMessagesAsString());
            var module = model.GetModule("R1/Program/Prog.src");
            var main = module.MainFunction;
            Assert.Equal("Prog", main.Name);
            var body = Body(main.Statements);
            // END is not in this list of nine types; it is held separately in main.End, which is
            // checked further down.
            Assert.Equal(new[] { typeof(DeclarationStatement), typeof(Ptp), typeof(Lin), typeof(Ptp), typeof(If), typeof(Loop), typeof(While), typeof(For), typeof(Assignment) },
                body.Select(s => s.GetType()).ToArray());

            // PTP HOME keeps its target as a simple identifier expression, while the braced axis
            // list at index 3 becomes an aggregate expression.
            Assert.Equal("HOME", ((ExpressionGeometricSimpleId)((Ptp)body[1]).Point.Value).IdReference.Name);
            Assert.Equal(BlendingParameters.C_Dis, ((Lin)body[2]).BlendingParameterFirst);
            Assert.IsType<ExpressionGeometricSimpleAggregate>(((Ptp)body[3]).Point.Value);
            var ifStmt = (If)body[4];
            Assert.Equal("speed", ((Assignment)Body(ifStmt.StatementsThen.Statements).Single()).IdReference.Name);
            Assert.NotNull(ifStmt.StatementsElse);
            Assert.NotNull(ifStmt.EndIf);
            Assert.IsType<Exit>(Body(((Loop)body[5]).Statements).Single());
            var loop = (While)body[6];
            Assert.NotNull(loop.EndWhile);
            Assert.Equal("i", ((Assignment)Body(loop.Statements).Single()).IdReference.Name);
            Assert.IsType<WaitSec>(Body(((For)body[7]).Statements).Single());
            var output = (Assignment)body[8];
            Assert.Equal("$OUT", output.IdReference.Name);
            // $OUT[3] is split into the name $OUT and one index expression rather than a name that
            // includes the bracket.
            Assert.Single(output.IdReference.Indices);
            Assert.NotNull(main.End);

            // The manager reads the data declarations of the contained module.
            // TransformConfigFromSyntax turns their initial values into the typed objects that
            // GetVariable returns, e.g. DECL GLOBAL INT counter = 5 gives a KrlIntegerClass with
            // Value 5.
            var manager = new KrlModuleModelManager(true) { ContainedKrlModule = module };
            manager.TransformConfigFromSyntax();
            Assert.Equal(5, manager.GetVariable<KrlIntegerClass>("counter").Value);
            Assert.Equal(1.5, manager.GetVariable<KrlRealClass>("speed").Value);
            // Struct members are read by name through the struct's indexer; Y was written as -2.0
            // in the aggregate.
            Assert.Equal(-2.0, ((KrlRealClass)manager.GetVariable<KrlStructClass>("corner")["Y"]).Value);
            // The enumeration value comes back as slow, without the # that marks it in the source.
            Assert.Equal("slow", manager.GetVariable<KrlEnumerationClass>("mode").GetValue());
            // counts is declared without a value; element 2 gets 7 from the later line counts[2] =
            // 7, so assignments in the data part are applied on top of the declaration.
            Assert.Equal(7, manager.GetVariable<KrlArrayClass<KrlIntegerClass>>("counts")[2].Value);
        }

        [Fact]
        public void SyntaxErrorIsReportedWithItsLineAndLeavesModuleEmpty()
        {
            var handler = new MessageHandler();
            var model = new KrlModel(handler);
            model.AddModulePart("DEF Prog( )\r\n  PTP HOME\r\n  LIN\r\nEND\r\n", "R1/Program/Prog.src");

            var error = handler.Messages.Single(m => m.Severity == SeverityStates.Error);
            Assert.Equal(3u, error.Line);
            Assert.Equal("R1/Program/Prog.src", error.File);
            // A part that fails to parse leaves the module's Src empty instead of holding a
            // partial tree.
            Assert.Empty(model.GetModule("R1/Program/Prog.src").Src);
        }

        [Fact]
        public void FunctionsCallsLabelsAndCommentsParse()
        {
            var handler = new MessageHandler();
            var model = new KrlModel(handler);
            // POINT2 p declares a variable without the DECL keyword and still becomes a
            // DeclarationStatement. The ; cruise comment attaches to the assignment on its line,
            // and the trailing comment after ENDFCT needs no line ending.
            model.AddModulePart(
                "DEF Main( )\r\n" +
                "  POINT2 p\r\n" +
                "  $VEL.CP = Add(1, 2) ; cruise\r\n" +
                "  Reset()\r\n" +
                "  GOTO done\r\n" +
                "  CIRC aux, target, CA 90\r\n" +
                "  WAIT FOR $IN[1] AND NOT busy\r\n" +
                "done:\r\n" +
                "END\r\n" +
                "DEFFCT INT Add(a:IN, b:IN)\r\n" +
                "  INT a, b\r\n" +
                "  RETURN a + b\r\n" +
                "ENDFCT\r\n" +
                "; trailing", "R1/Program/Main.src");

            Assert.False(handler.HasErrors, handler.GetMessagesAsString());
            var module = model.GetModule("R1/Program/Main.src");
            var body = Body(module.MainFunction.Statements);
            Assert.Equal(new[] { typeof(DeclarationStatement), typeof(Assignment), typeof(Call), typeof(Goto), typeof(Circ), typeof(WaitFor), typeof(GotoLabel) },
                body.Select(s => s.GetType()).ToArray());
            var assignment = (Assignment)body[1];
            Assert.Equal("$VEL", assignment.IdReference.Name);
            Assert.Equal("CP", assignment.IdReference.Path.Single().Name);
            // The comment text keeps the space that follows the semicolon.
            Assert.Equal(" cruise", assignment.Comment);
            Assert.Equal("Reset", ((Call)body[2]).FunctionName);
            Assert.NotNull(((Circ)body[4]).HelpPoint);
            // CA 90 fills the angle, held in the Angel property, and aux becomes the help point.
            Assert.NotNull(((Circ)body[4]).Angel);

            // The DEFFCT after END becomes the single sub function, and its filtered body ends
            // with the RETURN statement.
            var add = module.SubFunctions.Single();
            Assert.Equal("Add", add.Name);
            Assert.Equal(2, add.ParamterDefinitions.Count);
            Assert.IsType<Return>(Body(add.Statements).Last());
        }

        [Fact]
        public void UpperCaseExtensionsShareOneModule()
        {
            var handler = new MessageHandler();
            var model = new KrlModel(handler);
            // Upper-case extensions are recognised like lower-case ones, so .SRC and .DAT still
            // combine into one module.
            model.AddModulePart(Src, "R1/Program/Prog.SRC");
            model.AddModulePart(Dat, "R1/Program/Prog.DAT");

            Assert.False(handler.HasErrors, handler.GetMessagesAsString());
            var module = model.GetModule("R1/Program/Prog.SRC");
            Assert.Equal("Prog", module.MainFunction.Name);
            // counter is declared only in the data part, yet it is found through the module
            // fetched by the .SRC path.
            Assert.Equal("counter", module.GetVariableDeclaration("counter")?.Id.Name);
        }

        [Fact]
        public void LocalInterruptIsWrittenWithoutGlobal()
        {
            var handler = new MessageHandler();
            var model = new KrlModel(handler);
            model.AddModulePart(
                "DEF Main( )\r\n" +
                "  INTERRUPT DECL 3 WHEN $STOPMESS==TRUE DO IR_STOPM()\r\n" +
                "END\r\n", "R1/Program/Main.src");

            Assert.False(handler.HasErrors, handler.GetMessagesAsString());
            var interrupt = (Interrupt)Body(model.GetModule("R1/Program/Main.src").MainFunction.Statements).Single();
            // Without the GLOBAL keyword the interrupt is local, and ToKrl writes it back starting
            // with INTERRUPT DECL, with nothing in front.
            Assert.False(interrupt.Global);
            Assert.StartsWith("INTERRUPT DECL 3 WHEN ", interrupt.ToKrl());
        }

        [Fact]
        public void SwitchCaseListingSeveralEnumValuesHandlesEachOfThem()
        {
            var handler = new MessageHandler();
            var model = new KrlModel(handler);
            model.AddModulePart(
                "DEF Prog( )\r\n" +
                "  SWITCH mode\r\n" +
                "  CASE #fast, #slow\r\n" +
                "    WAIT SEC 0.5\r\n" +
                "  ENDSWITCH\r\n" +
                "END\r\n", "R1/Program/Prog.src");
            // The data part supplies the MODE_T enumeration with its values fast and slow.
            model.AddModulePart(Dat, "R1/Program/Prog.dat");
            Assert.False(handler.HasErrors, handler.GetMessagesAsString());

            var analyser = new SwitchEnumAnalyser();
            analyser.Analyse(model, model.GetModule("R1/Program/Prog.src"));

            // One CASE that lists both values covers the whole enumeration, so the analyser
            // reports nothing.
            Assert.Empty(analyser.Results);
        }
    }
}
