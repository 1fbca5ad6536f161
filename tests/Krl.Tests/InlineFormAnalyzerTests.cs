using System.Collections.Generic;
using System.Threading;
using BelneVel.EditorsAdapter;
using BelneVel.Krl2;
using BelneVel.Krl2.Analysers;
using BelneVel.Krl2.ErrorHandling;
using Xunit;

namespace Krl.Tests
{
    /// <summary>
    /// The editors adapter's (068) check of inline forms as the editor runs its analysers on the open document.
    /// </summary>
    public class InlineFormAnalyzerTests
    {
        private static string Motion(string point, string parameters)
        {
            return ";FOLD PTP " + point + " Vel=100 % PDAT" + point + " Tool[1] Base[0];%{PE}\r\n" +
                   ";FOLD Parameters ;%{h}\r\n" +
                   ";Params IlfProvider=landalia.kuka.ptp; " + parameters + "\r\n" +
                   ";ENDFOLD\r\n" +
                   "PTP X" + point + "\r\n" +
                   ";ENDFOLD\r\n";
        }

        /// <summary>
        /// A module with two points: the inline form of the first names its point in its parameters; the second's
        /// parameters name another point (and a help point) than its fold shows, which gives the code's messages on
        /// that form's line.
        /// </summary>
        [Fact]
        public void AnInlineFormWhoseParametersNameAnotherPointIsReported()
        {
            var model = new KrlModel(new SwallowErrorsStrategy());
            model.Parse("TEST.DAT", "DEFDAT TEST\r\nDECL E6POS XP1\r\nDECL E6POS XP2\r\nENDDAT\r\n");
            var module = model.Parse("TEST.SRC",
                "DEF TEST( )\r\n" +
                Motion("P1", "Landalia.PointName=P1") +
                Motion("P2", "Landalia.PointName=P3; Landalia.HelpPointName=P4") +
                "END\r\n");

            var analyser = new InvalidInlineFormAnalyzer();
            System.Exception error = null;
            var results = new List<AnalyserResult>();
            analyser.OnError = ex => { error = ex; };
            analyser.AnalysisCompleted += (s, e) => { lock (results) results.AddRange(((BackgroundAnalyser)s).Results); };
            using (var done = new ManualResetEventSlim())
            using (var run = new AnalyserRun(module, "TEST.SRC", new BackgroundAnalyser[] { analyser }))
            {
                run.Completed += (s, e) => done.Set();
                run.Execute();
                Assert.True(done.Wait(10000), "the analyser did not complete: " + error);
            }

            Assert.Null(error);
            Assert.Equal(2, results.Count);
            Assert.All(results, r => Assert.Equal(8, r.Line));
            Assert.Contains(results, r => r.Message == "The inline form does not contain the point P3 named in its parameters.");
            Assert.Contains(results, r => r.Message == "The inline form does not contain the help point P4 named in its parameters.");
        }
    }
}
