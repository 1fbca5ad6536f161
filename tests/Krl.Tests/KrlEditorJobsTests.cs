/*
 * Exercises the KRL editor's jobs that need no UI, on a small job.src/job.dat pair: formatting
 * AvalonEdit TextDocuments, renaming a variable across both files, refusing a rename that clashes
 * with the data file, reversing motion text and building a context. The constructor writes the
 * pair into a fresh temp folder, from which the rename test loads its documents. Parse builds a
 * model from the same constant texts, data file first, and Dispose deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Common.Reversing;
using BelneVel.Editors.Krl;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Editors.Krl.Refactoring;
using ICSharpCode.AvalonEdit.Document;
using Xunit;

namespace Krl.Tests
{
    /// <summary>
    /// The KRL editor's jobs on a .src/.dat pair, through the editor library's own classes
    /// (the editor controls themselves are WPF and do not load under Mono).
    /// </summary>
    public class KrlEditorJobsTests : IDisposable
    {
        /// <summary>
        /// counter is used in the source but declared in the data file; other gives the clash test
        /// a name already taken there.
        /// </summary>
        private const string Src =
            "DEF job( )\r\n" +
            "counter = 1\r\n" +
            "IF counter > 0 THEN\r\n" +
            "counter = counter + 1\r\n" +
            "ENDIF\r\n" +
            "END\r\n";

        private const string Dat =
            "DEFDAT job\r\n" +
            "DECL INT counter = 0\r\n" +
            "DECL INT other = 0\r\n" +
            "ENDDAT\r\n";

        private readonly string folder = Path.Combine(Path.GetTempPath(), "krl-editor-" + Guid.NewGuid().ToString("N"));

        public KrlEditorJobsTests()
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(SrcPath, Src);
            File.WriteAllText(DatPath, Dat);
        }

        private string SrcPath => Path.Combine(folder, "job.src");

        private string DatPath => Path.Combine(folder, "job.dat");

        private IKrlModule Parse()
        {
            var model = new KrlModel(new SwallowErrorsStrategy());
            model.Parse(DatPath, Dat);
            return model.Parse(SrcPath, Src);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void FormatIndentsSourceBlocksAndDataDeclarations()
        {
            var src = new TextDocument(Src);
            // The declaration is indented by three spaces and followed by two empty lines, so the
            // formatter has both indentation and blank lines to fix.
            var dat = new TextDocument("DEFDAT job\r\n   DECL INT counter = 0\r\n\r\n\r\nENDDAT\r\n");
            var formatter = new KrlFormatter { RemoveEmptyLinesWhenFormatting = true };

            formatter.Format(src, SrcPath);
            formatter.Format(dat, DatPath);

            Assert.Equal("DEF job( )", src.GetText(src.GetLineByNumber(1)));
            // Each block level adds one tab: statements in DEF get one, the body of the IF two,
            // and ENDIF returns to its IF's level.
            Assert.Equal("\tcounter = 1", src.GetText(src.GetLineByNumber(2)));
            Assert.Equal("\t\tcounter = counter + 1", src.GetText(src.GetLineByNumber(4)));
            Assert.Equal("\tENDIF", src.GetText(src.GetLineByNumber(5)));
            // The three spaces become a tab and, with RemoveEmptyLinesWhenFormatting, the two
            // empty lines become one line holding just a tab.
            Assert.Equal("DEFDAT job\r\n\tDECL INT counter = 0\r\n\t\r\nENDDAT\r\n", dat.Text);
        }

        [Fact]
        public void RenameChangesTheVariableInSourceAndDataFile()
        {
            var module = Parse();
            var context = new RefactoringContext(null, 4, 1, SrcPath, "counter");
            var rename = new RenamingAction(null, context, module);

            Assert.True(rename.CanRename("counter", "total"));
            // Preparing fills ChangeMap with the text changes for both files.
            Assert.True(rename.PrepareRename("counter", "total"));

            // Documents are keyed ignoring case, so a change whose FilePath differs only in case
            // still finds its document.
            var documents = new[] { SrcPath, DatPath }.ToDictionary(p => p, p => new TextDocument(File.ReadAllText(p)), StringComparer.OrdinalIgnoreCase);
            foreach (var change in rename.ChangeMap)
            {
                change.Perform(documents[change.FilePath]);
            }
            // Every counter is renamed, including the IF condition and both sides of the
            // assignment, while other is left alone.
            Assert.Equal(Src.Replace("counter", "total"), documents[SrcPath].Text);
            Assert.Equal(Dat.Replace("counter", "total"), documents[DatPath].Text);
        }

        [Fact]
        public void RenameToANameOfTheDataFileIsRefused()
        {
            var context = new RefactoringContext(null, 4, 1, SrcPath, "counter");
            var rename = new RenamingAction(null, context, Parse());

            // other is already declared in job.dat, so the new name is refused and
            // CanNotRenameReason says why.
            Assert.False(rename.CanRename("counter", "other"));
            Assert.StartsWith("Name does already exist in dat-file", rename.CanNotRenameReason);
        }

        /// <summary>
        /// A spline block whose SCIRC is given by its angle (inline form fields Landalia.Angle and
        /// Landalia.AngleValue) cannot be reversed by swapping points: it is reported and left as it is.
        /// </summary>
        [Fact]
        public void SplineBlockWithAngleCircIsReportedAndNotReversed()
        {
            const string block =
                ";FOLD SPLINE S1 ;%{PE}\r\n" +
                ";FOLD Parameters ;%{h}\r\n" +
                ";Params IlfProvider=landaliatpspline; Landalia.SplineName=S1; IlfCommand=SPLINE\r\n" +
                ";ENDFOLD\r\n" +
                "SPLINE\r\n" +
                ";ENDFOLD\r\n" +
                ";FOLD SCIRC P2 P3 CA 90.0 ;%{PE}\r\n" +
                ";FOLD Parameters ;%{h}\r\n" +
                ";Params IlfProvider=landaliatpspline; Landalia.PointName=P3; Landalia.HelpPointName=P2; Landalia.Angle=ANGLE; Landalia.AngleValue=90; IlfCommand=SCIRC\r\n" +
                ";ENDFOLD\r\n" +
                "SCIRC XP2, XP3, CA 90.0\r\n" +
                ";ENDFOLD\r\n" +
                ";FOLD ;%{H}\r\n" +
                "ENDSPLINE\r\n" +
                ";ENDFOLD\r\n" +
                ";ENDFOLD ENDSPLINE ;%{V}\r\n";

            // The whole fold text is given to the reversing; State then reports why it could not
            // reverse the block.
            var reversing = new SplBlockMotionPathReversing(block);

            Assert.Equal(ReverseError.CIRCWITHANGLEINCLUDED, reversing.State);
            // The reverse-path script is the input unchanged.
            Assert.Equal(block, reversing.KrlScriptForReversePath);
        }

        [Fact]
        public void ContextWithOnlyAModelHasNoCurrentElement()
        {
            var context = new KrlContext(new KrlModel(new SwallowErrorsStrategy()));

            // Built from a model alone, the context has no current element.
            Assert.Null(context.CurrentElement);
        }

        [Fact]
        public void ReversingKeepsTheLineBreaksOfPlainLines()
        {
            var reversing = new MotionPathReversing();

            // Lines without motions keep their order, and each ends with Environment.NewLine,
            // including the last one, which had no line break.
            Assert.Equal("A" + Environment.NewLine + "B" + Environment.NewLine, reversing.ReverseText("A\r\nB"));
        }
    }
}
