/*
 * Tests fold regions found in KRL text: KrlFoldingStrategy turns a document into foldings for
 * ;FOLD blocks and DEF routines, and FoldModel finds the END line that closes a routine.
 */
using System.Linq;
using BelneVel.Editors.Krl.Folding;
using ICSharpCode.AvalonEdit.Document;
using Xunit;

namespace Krl.Tests
{
    public class KrlFoldingStrategyTests
    {
        [Fact]
        public void FoldBlockAndRoutineAreFolded()
        {
            const string text =
                "DEF PROG( )\r\n" +
                ";FOLD PTP HOME\r\n" +
                "PTP XHOME\r\n" +
                ";ENDFOLD\r\n" +
                "END\r\n";
            var document = new TextDocument(text);

            var foldings = new KrlFoldingStrategy().CreateNewFoldings(document, out int firstErrorOffset).ToList();

            // -1 means no folding error was found.
            Assert.Equal(-1, firstErrorOffset);
            // The fold starts at the beginning of the ;FOLD line and ends at the end of ;ENDFOLD,
            // before its line break; its name carries the text after ;FOLD.
            var fold = Assert.Single(foldings, f => f.StartOffset == document.GetLineByNumber(2).Offset);
            Assert.Equal(document.GetLineByNumber(4).EndOffset, fold.EndOffset);
            Assert.Contains("PTP HOME", fold.Name);
            // The routine's fold runs from offset 0 to the end of the END line.
            Assert.Contains(foldings, f => f.StartOffset == 0 && f.EndOffset == document.GetLineByNumber(5).EndOffset);
        }

        [Fact]
        public void RoutineEndIsTheEndLineNotAnEarlierEndif()
        {
            const string text =
                "DEF PROG( )\r\n" +
                "IF A THEN\r\n" +
                "B = 1\r\n" +
                "ENDIF\r\n" +
                "END\r\n";

            var model = new FoldModel(text);

            Assert.Equal(5, model.DefEndLine.LineNumber);
        }
    }
}
