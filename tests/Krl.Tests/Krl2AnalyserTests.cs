/*
 * Runs the model's background analysers over small KRL modules and checks the results they report
 * by Id, Line and Message. The shared Analyse helper parses the source next to an empty TEST.DAT.
 * It collects the results of every analyser into one list, runs them through an AnalyserRun and
 * blocks until the run's Completed event or a ten second timeout. The tool type test drives its
 * own run on a $config.dat module and passes the single result it gets to the quick fix resolver.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BelneVel.Editors.Krl.Analysers;
using BelneVel.Krl2;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using Xunit;

namespace Krl.Tests
{
    public class Krl2AnalyserTests
    {
        /// <summary>
        /// The default pair of analysers, unused and duplicate declarations, for tests that name no
        /// analyser of their own.
        /// </summary>
        private static List<AnalyserResult> Analyse(string src)
        {
            return Analyse(src, new UnusedDeclarationAnalyser(), new DuplicateDeclarationAnalyser());
        }

        private static List<AnalyserResult> Analyse(string src, params BackgroundAnalyser[] analysers)
        {
            var model = new KrlModel(new SwallowErrorsStrategy());
            // The data list declares nothing, so every variable the tests use is a source file
            // variable; the STOP WHEN test depends on that for its NoDatFileVariable results.
            model.Parse("TEST.DAT", "DEFDAT TEST\r\nENDDAT\r\n");
            var module = model.Parse("TEST.SRC", src);
            // The last exception passed to OnError is kept so that a timeout message can show it.
            System.Exception error = null;
            // The lock guards this list, as the completion events may be raised on the analysers'
            // own threads.
            var results = new List<AnalyserResult>();
            foreach (var analyser in analysers)
            {
                analyser.OnError = ex => { error = ex; };
                // Results are cleared after the completion event, so they are read during it.
                analyser.AnalysisCompleted += (s, e) => { lock (results) results.AddRange(((BackgroundAnalyser)s).Results); };
            }

            using (var done = new ManualResetEventSlim())
            using (var run = new AnalyserRun(module, "TEST.SRC", analysers))
            {
                run.Completed += (s, e) => done.Set();
                run.Execute();
                // The wait is capped at ten seconds; on timeout the message carries the exception
                // captured through OnError, or nothing if there was none.
                Assert.True(done.Wait(10000), "the analysers did not complete: " + error);
            }

            // Results of all analysers are merged in the order their completions arrive, so the
            // tests search or sort them rather than index them.
            return results;
        }

        [Fact]
        public void ReportsUnusedAndDuplicateDeclarations()
        {
            var results = Analyse(
                "DEF TEST( )\r\n" +
                "  DECL INT I\r\n" +
                "  DECL INT UNUSED\r\n" +
                "  DECL REAL I\r\n" +
                "  I = I + 1\r\n" +
                "END\r\n");

            var unused = Assert.Single(results, r => r.Id == "UnusedId");
            Assert.Equal(3, unused.Line);
            Assert.Contains("UNUSED", unused.Message);
            Assert.Contains(results, r => r.Id == "DuplicateDeclaration" && r.Line == 4);
        }

        /// <summary>
        /// A source file variable in the condition of a STOP WHEN is reported also where the
        /// STOP WHEN stands in a loop or in the branches of an IF.
        /// </summary>
        [Fact]
        public void StopWhenInLoopsAndIfBranchesIsChecked()
        {
            var results = Analyse(
                "DEF TEST( )\r\n" +
                "  DECL INT I\r\n" +
                "  I = 0\r\n" +
                "  STOP WHEN PATH = 0 IF I > 5\r\n" +
                "  LOOP\r\n" +
                "    STOP WHEN PATH = 0 IF I > 6\r\n" +
                "  ENDLOOP\r\n" +
                "  IF I > 0 THEN\r\n" +
                "    STOP WHEN PATH = 0 IF I > 7\r\n" +
                "  ELSE\r\n" +
                "    STOP WHEN PATH = 0 IF I > 8\r\n" +
                "  ENDIF\r\n" +
                "END\r\n",
                new StopWhenAnalyser());

            // The four STOP WHEN lines are the top level (4), the LOOP (6), the THEN branch (9)
            // and the ELSE branch (11); they are sorted because the order of the results is not
            // fixed.
            Assert.Equal(new[] { 4, 6, 9, 11 }, results.Where(r => r.Id == "NoDatFileVariable").Select(r => r.Line).OrderBy(l => l));
        }

        [Fact]
        public void CleanCodeGivesNoMessage()
        {
            var results = Analyse(
                "DEF TEST( )\r\n" +
                "  DECL INT I\r\n" +
                "  I = 0\r\n" +
                "  I = I + 1\r\n" +
                "END\r\n");

            Assert.Empty(results);
        }

        /// <summary>
        /// A named tool of the robot's $config.dat with type #NONE is reported, and its quick fix
        /// "Convert to tool" writes #TCP, "Convert to workpiece" writes #BASE.
        /// </summary>
        [Fact]
        public void ToolWithoutTypeIsConvertedToToolAsTcpAndToWorkpieceAsBase()
        {
            const string path = @"KRC\R1\System\$config.dat";
            var model = new KrlModel(new SwallowErrorsStrategy());
            var module = model.Parse(path,
                "DEFDAT $CONFIG\r\n" +
                "DECL CHAR TOOL_NAME[16,24]\r\n" +
                "DECL FRAME_TYPE TOOL_TYPE[16]\r\n" +
                "TOOL_NAME[1,]=\"Gripper\"\r\n" +
                "TOOL_TYPE[1]=#NONE\r\n" +
                "ENDDAT\r\n");
            var analyser = new ToolBaseTypeAnalyser();
            var results = new List<AnalyserResult>();
            // Unlike Analyse, this run attaches no OnError handler, so a timeout message carries
            // no exception.
            analyser.AnalysisCompleted += (s, e) => { lock (results) results.AddRange(((BackgroundAnalyser)s).Results); };
            using (var done = new ManualResetEventSlim())
            using (var run = new AnalyserRun(module, path, new BackgroundAnalyser[] { analyser }))
            {
                run.Completed += (s, e) => done.Set();
                run.Execute();
                Assert.True(done.Wait(10000), "the analyser did not complete");
            }

            var result = Assert.Single(results, r => r.Id == "ToolNameWithoutToolType");
            // The resolver gets null as its constructor argument; the test only asks it for
            // resolutions and applies none.
            var resolutions = new ToolBaseTypeQuickFixResolver(null).ProvideResolutions(result)
                .Cast<ToolBaseTypeQuickFixResolver.ConvertResolution>().ToList();

            Assert.Equal(new[] { "Convert to tool", "Convert to workpiece" }, resolutions.Select(r => r.Text));
            // Value holds the enum member without its leading '#': TCP for a tool, BASE for a
            // workpiece.
            Assert.Equal(new[] { "TCP", "BASE" }, resolutions.Select(r => r.Value));
        }
    }
}
