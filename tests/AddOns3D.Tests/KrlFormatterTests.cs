/*
 * Runs KrlFormatter on short KRL texts and compares the lines of the result. Lines splits on
 * newline and strips a trailing carriage return, so the assertions hold whether the formatter
 * writes LF or CRLF.
 */
using System;
using System.Linq;
using LanviTix.Programming;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// KRL formatting of the programming add-on (011) through its exported formatter: source files get
    /// their blocks indented by three spaces, data files their declarations between DEFDAT and ENDDAT.
    /// </summary>
    public class KrlFormatterTests
    {
        private static string[] Lines(string text) => text.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();

        [Fact]
        public void SourceModuleGetsItsLoopBodyIndentedOneLevelDeeper()
        {
            // Only the output line is indented in the input, by six spaces. It must end up at the
            // same depth as PTP HOME, so existing indentation is replaced rather than kept.
            var formatted = Lines(new KrlFormatter().FormatSrc("DEF Test()\nLOOP\nPTP HOME\n      $OUT[1]=TRUE\nENDLOOP\nEND"));

            string loop = formatted.Single(l => l.Trim() == "LOOP");
            string ptp = formatted.Single(l => l.Trim() == "PTP HOME");
            string endLoop = formatted.Single(l => l.Trim() == "ENDLOOP");
            string output = formatted.Single(l => l.Contains("$OUT[1]"));
            // The loop's own indentation is measured rather than fixed, so the test only requires
            // the body to sit three spaces deeper and ENDLOOP to line up with LOOP.
            string indent = loop.Substring(0, loop.Length - loop.TrimStart().Length);

            Assert.Equal(indent + "   PTP HOME", ptp);
            Assert.Equal(indent + "   $OUT[1]=TRUE", output);
            Assert.Equal(indent + "ENDLOOP", endLoop);
            Assert.Equal("DEF Test()", formatted.First());
        }

        [Fact]
        public void DataModuleGetsItsDeclarationsIndentedBetweenDefdatAndEnddat()
        {
            // Leading spaces before DEFDAT and ENDDAT are removed, and the declaration between
            // them gets three spaces.
            var formatted = Lines(new KrlFormatter().FormatDat("  DEFDAT Test\nDECL INT counter=1\n    ENDDAT"));

            Assert.Equal(new[] { "DEFDAT Test", "   DECL INT counter=1", "ENDDAT" }, formatted);
        }
    }
}
