using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.Technology.Krl;

namespace BelneVel.Common.Technology.TechHandler2.FileWork
{
    /// <summary>
    /// Implementation of <see cref="IModuleTechHandler2" />.
    /// </summary>
    public class ModuleImpl : IModuleTechHandler2
    {
        readonly ICodeWrite dat;
        readonly ICodeEditor editor;
        readonly ICodeWrite globalPointsDat;
        /// <summary>
        /// Built lazily from the editor. After that, each edit is applied to it as well as to the
        /// editor so both keep the same line numbers.
        /// </summary>
        private FoldModel foldModel;
        /// <summary>
        /// Parsed lazily from the editor text. Text-changing methods set it to null so the next
        /// KrlModel access reparses.
        /// </summary>
        private KrlModel model;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:BelneVel.Common.Technology.TechHandler2.FileWork.ModuleImpl" /> class.
        /// </summary>
        /// <param name="editor">The editor.</param>
        /// <param name="dat">The dat part of the module.</param>
        /// <param name="globalPointsDat">The dat file for global points/frames.</param>
        public ModuleImpl(ICodeEditor editor, ICodeWrite dat, ICodeWrite globalPointsDat)
        {
            this.editor = editor;
            this.dat = dat;
            this.globalPointsDat = globalPointsDat;
        }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public string FileName
        {
            get { return this.editor.FileName; }
        }

        /// <summary>
        /// Gets the fold model.
        /// </summary>
        /// <value>
        /// The fold model.
        /// </value>
        public FoldModel FoldModel
        {
            get
            {
                return this.foldModel ?? (this.foldModel = FoldModel.Create(this.editor));
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is cursor on closed fold].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is cursor on closed fold]; otherwise, <c>false</c>.
        /// </value>
        public bool IsCursorOnClosedFold
        {
            get { return this.editor.IsCursorOnClosedFold; }
        }

        /// <summary>
        /// Gets a value indicating whether a program is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if a program is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsProgramSelected
        {
            get { return this.editor.IsProgramSelected; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read-only.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnly
        {
            get { return this.editor.IsReadOnly; }
        }

        /// <summary>
        /// Gets the krl model.
        /// </summary>
        /// <value>
        /// The krl model.
        /// </value>
        public KrlModel KrlModel
        {
            get
            {
                // Reparses the whole module on first access after an edit. The editor serves as
                // the src reader, so the module name comes from the editor's file name.
                return this.model ?? (this.model = new KrlModel(this.editor, this.dat, this.Messages));
            }
        }

        /// <summary>
        /// Gets the number of lines.
        /// </summary>
        /// <value>
        /// The line count.
        /// </value>
        public int LineCount
        {
            get { return this.editor.LineCount; }
        }

        /// <summary>
        /// Gets or sets a value indicating on which line the cursor is.
        /// </summary>
        /// <value>
        /// The line.
        /// </value>
        public int LineCursorIsOn
        {
            get { return this.editor.LineCursorIsOn; }
            set { this.editor.LineCursorIsOn = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating on which line the cursor was on when the TechHandler was called.
        /// </summary>
        /// <value>
        /// The line.
        /// </value>
        public int LineCursorWasOnOpening { get; set; }

        public bool CursorWasOnClosedFoldOnOpening { get; set; }

        /// <summary>
        /// Gets the selection span.
        /// </summary>
        /// <value>
        /// The selection span.
        /// </value>
        public LineSpan SelectionSpan
        {
            get { return this.editor.SelectionSpan; }
        }

        /// <summary>
        /// Deletes the lines.
        /// </summary>
        /// <param name="startLine">The start line.</param>
        /// <param name="numberOfLines">The number of lines.</param>
        public void DeleteLines(int startLine, int numberOfLines)
        {
            // The fold model is updated before the editor, with the same start line and count, so
            // both stay aligned. The parsed model is then stale and dropped.
            this.FoldModel.DeleteLines(startLine, numberOfLines);
            this.editor.DeleteLines(startLine, numberOfLines);
            this.model = null;
        }

        /// <summary>
        /// Gets the line.
        /// </summary>
        /// <param name="lineNumber">
        /// The line number.
        /// </param>
        /// <returns>
        /// The line text.
        /// </returns>
        public string GetLine(int lineNumber)
        {
            return this.editor.GetLine(lineNumber);
        }

        /// <summary>
        /// Gets a copy of the module in a stream.
        /// </summary>
        /// <returns>
        /// A copy of the module in a stream.
        /// </returns>
        public Stream GetStream()
        {
            // Contains the current editor text, unsaved edits included, encoded as UTF-8. The
            // caller owns the returned stream.
            var lines = this.editor.GetLines(0, LineCount);
            return new MemoryStream(Encoding.UTF8.GetBytes(lines));
        }

        /// <summary>
        /// Inserts the lines.
        /// </summary>
        /// <param name="afterLine">The after line.</param>
        /// <param name="lines">The lines.</param>
        public void InsertLines(int afterLine, string lines)
        {
            // Same order as DeleteLines: fold model first, then editor. The profiler scopes only
            // time each call.
            using (new MiniProfiler("FoldModelInsert")) this.FoldModel.Insert(afterLine, lines);
            using (new MiniProfiler("EditorInsert")) this.editor.InsertLines(afterLine, lines);

            this.model = null;
        }

        /// <summary>
        /// Inserts the lines after current fold.
        /// </summary>
        /// <param name="lines">The lines.</param>
        public int InsertLinesAfterCurrentFold(string lines)
        {
            // Uses the line recorded at opening, not the live cursor.
            return InsertLinesAfterFoldOfLine(this.LineCursorWasOnOpening, lines);
        }

        /// <summary>
        /// Inserts lines after the 'top level fold' in which the cursor is.
        /// </summary>
        /// <param name="lines">The lines.</param>
        public int InsertLinesAfterCurrentTopLevelFold(string lines)
        {
            var foldModelFold = this.FoldModel.GetFoldByLineNumber(this.LineCursorWasOnOpening);

            var line = foldModelFold == null ? this.LineCursorWasOnOpening : foldModelFold.EndLine.LineNumber;

            InsertLines(line, lines);
            return line;
        }

        /// <summary>
        /// Inserts lines after a specified fold.
        /// </summary>
        /// <param name="lineNumber">
        /// The line number.
        /// </param>
        /// <param name="lines">
        /// The lines.
        /// </param>
        public int InsertLinesAfterFoldOfLine(int lineNumber, string lines)
        {
            // Same rule as the top-level variant: inside a fold the insertion point moves to that
            // fold's end line.
            var fold = this.FoldModel.GetFoldByLineNumber(lineNumber);
            if (fold != null)
            {
                lineNumber = fold.EndLine.LineNumber;
            }

            InsertLines(lineNumber, lines);
            return lineNumber;
        }

        /// <summary>
        /// Opens the close fold cursor is on.
        /// </summary>
        public void OpenCloseFoldCursorIsOn()
        {
            this.editor.OpenCloseFoldCursorIsOn();
        }

        /// <summary>
        /// Redeclares the specified structure.
        /// </summary>
        /// <param name="structure">The structure.</param>
        public void Redeclare(GenericStructure structure)
        {
            // Writes to the dat writer directly rather than through the editor.
            structure.WriteToKrl(this.dat);
        }

        /// <summary>
        /// Redeclares the specified variable name.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        /// <param name="variableType">Type of the variable.</param>
        /// <param name="variableValue">The variable value.</param>
        public void Redeclare(string variableName, string variableType, string variableValue)
        {
            this.editor.Redeclare(variableName, variableType, variableValue);
            this.model = null;
        }

        /// <summary>
        /// Redeclares the GLOBAL specified structure.
        /// </summary>
        /// <param name="structure">The structure.</param>
        public void GlobalRedeclare(GenericStructure structure)
        {
            // Targets the separate global points file, not this module's dat part.
            structure.WriteToKrl(this.globalPointsDat, true);
        }

        /// <summary>
        /// Redeclares the GLOBAL specified variable name.
        /// </summary>
        /// <param name="variableName">Name of the variable.</param>
        /// <param name="variableType">Type of the variable.</param>
        /// <param name="variableValue">The variable value.</param>
        public void GlobalRedeclare(string variableName, string variableType, string variableValue)
        {
            // Prefixes the type, so "FRAME" is declared as "GLOBAL FRAME".
            this.editor.Redeclare(variableName, "GLOBAL " + variableType, variableValue);
            this.model = null;
        }

        /// <summary>
        /// Replaces the specified fold model fold.
        /// </summary>
        /// <param name="foldModelFold">The fold model fold.</param>
        /// <param name="lines">The lines.</param>
        public void Replace(FoldModelFold foldModelFold, string lines)
        {
            // The editor must be updated first. Its span is the fold's start line and current line
            // count, and Replace changes the fold's lines afterwards.
            this.editor.ReplaceLines(
                foldModelFold.StartLine.LineNumber,
                foldModelFold.Lines.Count(),
                lines);
            foldModelFold.Replace(lines);
            this.model = null;
        }

        /// <summary>
        /// Replaces the current fold.
        /// </summary>
        /// <param name="lines">The lines.</param>
        public virtual void ReplaceCurrentFold(string lines)
        {
            this.ReplaceFoldAtLine(this.LineCursorWasOnOpening, lines);
        }

        /// <summary>
        /// Replaces the current top level fold.
        /// </summary>
        /// <param name="lines">The lines.</param>
        public virtual void ReplaceCurrentTopLevelFold(string lines)
        {
            var fold = this.FoldModel.GetFoldByLineNumber(this.LineCursorWasOnOpening);
            // Throws when the recorded line lies in no fold.
            if (fold == null) throw new System.InvalidOperationException("Cursor is not an a root FoldModelFold");

            Replace(fold, lines);
        }

        /// <summary>
        /// Replaces the fold.
        /// </summary>
        /// <param name="fold">The fold.</param>
        /// <param name="lines">The lines.</param>
        public void ReplaceFold(FoldModelFold fold, string lines)
        {
            this.Replace(fold, lines);
        }

        /// <summary>
        /// Replaces the folds.
        /// </summary>
        /// <param name="foldModelFoldList">The fold model fold list.</param>
        /// <param name="foldLines">The fold lines.</param>
        /// <param name="numberOfLinesToReplace">The number of lines to replace.</param>
        public void ReplaceFolds(List<FoldModelFold> foldModelFoldList,
            List<string> foldLines, int numberOfLinesToReplace)
        {
            // The span runs from the first fold's start to the last fold's end. The list must be
            // non-empty and ordered by line, and lines between the folds are replaced too. Folds
            // 20..24 and 25..30 give a count of 11.
            var startLineNumber = foldModelFoldList[0].StartLine.LineNumber;
            var endLineNumber = foldModelFoldList.Last().EndLine.LineNumber;

            var sb = new StringBuilder();

            foreach (var line in foldLines)
            {
                sb.AppendLine(line);
            }

            // Trim removes the final line break added by AppendLine, along with blank lines at
            // either end. The same text goes to both the fold model and the editor.
            var lines = sb.ToString().Trim();

            this.FoldModel.ReplaceFolds(startLineNumber, endLineNumber - startLineNumber + 1, lines);

            this.editor.ReplaceLines(
                startLineNumber,
                endLineNumber - startLineNumber + 1,
                sb.ToString().Trim());
            this.model = null;
        }

        /// <summary>
        /// Replaces the fold at line.
        /// </summary>
        /// <param name="lineNumber">The line number.</param>
        /// <param name="lines">The lines.</param>
        public void ReplaceFoldAtLine(int lineNumber, string lines)
        {
            var fold = this.FoldModel.GetFoldByLineNumber(lineNumber);
            if (fold == null) throw new System.InvalidOperationException("Cursor is not an a root FoldModelFold");

            this.Replace(fold, lines);
        }

        /// <summary>
        /// Replaces the fold at line where cursor was on opening.
        /// </summary>
        /// <param name="lines">The lines.</param>
        public void ReplaceFoldAtLineWhereCursorWasOnOpening(string lines)
        {
            var fold = this.FoldModel.GetFoldByLineNumber(this.LineCursorWasOnOpening);
            if (fold == null) throw new System.InvalidOperationException("Cursor is not an a root FoldModelFold");

            this.Replace(fold, lines);
        }

        /// <summary>
        /// Converts of .dat part to an ICodeRead.
        /// </summary>
        /// <returns>
        /// an ICodeRead.
        /// </returns>
        public ICodeRead DatToCodeRead()
        {
            return this.dat;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Only the dat writer is released here; the editor and global points dat are not
            // disposed.
            if (this.dat != null) this.dat.Dispose();
        }

        /// <summary>
        /// Sets the cursor in the editor on a specified line
        /// </summary>
        /// <param name="p">The line the cursor should be set to.</param>
        public void SelectLine(int p)
        {
            this.editor.SelectLine(p);
        }

        /// <summary>
        /// Gets or sets the messages.
        /// </summary>
        /// <value>
        /// The messages.
        /// </value>
        public Messages Messages { get; set; }
    }
}
