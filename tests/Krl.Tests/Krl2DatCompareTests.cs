/*
 * Tests two ways of merging KRL data-file text. DatfileUpdate.Merge merges an update straight into
 * the original text. The merger from MergeFactory first lists one element per declaration with its
 * difference, lets each element be enabled, and writes merged text only on Execute. The shared
 * constants differ in one changed value (COUNTER 5 to 7) and one added declaration (DONE).
 */
using System.Linq;
using BelneVel.Krl2.Compare;
using Xunit;

namespace Krl.Tests
{
    public class Krl2DatCompareTests
    {
        private const string Original =
            "DEFDAT PROG\r\n" +
            "DECL INT COUNTER=5\r\n" +
            "DECL REAL SPEED=1.5\r\n" +
            "ENDDAT\r\n";

        private const string Update =
            "DEFDAT PROG\r\n" +
            "DECL INT COUNTER=7\r\n" +
            "DECL REAL SPEED=1.5\r\n" +
            "DECL BOOL DONE=TRUE\r\n" +
            "ENDDAT\r\n";

        [Fact]
        public void ChangedValueIsMergedIntoTheOriginalText()
        {
            // The added declaration is removed, so the update differs only in COUNTER and the
            // merge should give back the update itself, less its trailing line break.
            var changedOnly = Update.Replace("DECL BOOL DONE=TRUE\r\n", string.Empty);

            var merged = new DatfileUpdate().Merge(Original, changedOnly);

            Assert.Equal(changedOnly.TrimEnd(), merged);
            // Merging a text with itself returns the very same string instance, not an equal copy.
            Assert.Same(Original, new DatfileUpdate().Merge(Original, Original));
        }

        [Fact]
        public void TwoChangedValuesOnOneLineAreBothMerged()
        {
            // Both fields of one struct value differ (A 1 to 100, B 2 to 2000), so a merge that
            // stopped after the first difference on a line would fail.
            const string original = "DEFDAT PROG\r\nSTRUC PAIR INT A,B\r\nDECL PAIR P={A 1,B 2}\r\nENDDAT\r\n";
            const string update = "DEFDAT PROG\r\nSTRUC PAIR INT A,B\r\nDECL PAIR P={A 100,B 2000}\r\nENDDAT\r\n";

            var merged = new DatfileUpdate().Merge(original, update);

            Assert.Equal(update.TrimEnd(), merged);
        }

        [Fact]
        public void MergerListsDifferencesAndWritesMergedText()
        {
            var run = new MergeFactory().CreateDatFileMerger().Merge(Original, Update);

            Assert.False(run.HasErrors);
            var actions = run.MergeElements.Select(e => e.Action).ToArray();
            // One element per declaration, in update order: COUNTER changed, SPEED equal, DONE
            // added.
            Assert.Equal(new[] { MergeAction.Change, MergeAction.None, MergeAction.Add }, actions);
            // The user picks the differences to take over, here all of them.
            foreach (var element in run.MergeElements)
            {
                element.Enabled = true;
            }

            var merged = run.Execute();
            Assert.Contains("DECL INT COUNTER=7", merged);
            Assert.Contains("DECL BOOL DONE=TRUE", merged);
            Assert.Contains("DECL REAL SPEED=1.5", merged);
        }

        [Fact]
        public void MergerTakesOverAnArrayWithFewerDimensions()
        {
            // The original declares a two-dimensional array and the update a one-dimensional one;
            // once the element is enabled, the update's declaration is written.
            var run = new MergeFactory().CreateDatFileMerger().Merge("DEFDAT PROG\r\nDECL INT ARR[2,3]\r\nENDDAT\r\n", "DEFDAT PROG\r\nDECL INT ARR[5]\r\nENDDAT\r\n");
            foreach (var element in run.MergeElements)
            {
                element.Enabled = true;
            }

            Assert.Contains("DECL INT ARR[5]", run.Execute());
        }
    }
}
