/*
 * Implements code reading and writing against whichever editor is current in the editor
 * environment, re-resolving it on every call. Callers use zero-based line numbers, which are
 * shifted to the one-based numbers of the editor, file access and change objects. Reads go through
 * the combined file access by the editor's file path, and writes are submitted to the refactoring
 * manager as change objects. Every member that needs the editor throws InvalidOperationException
 * when no editor is current.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using JetBrains.Annotations;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Folding;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl;
using BelneVel.Krl2.Contracts;
using LineSpan = BelneVel.Common.ApplicationServices.CodeEdit.LineSpan;

namespace BelneVel.Technology
{
  public class WorkVisualCodeEditor : ICodeEditor
  {
    #region Private fields

    private readonly IEditorEnvironment editorEnvironment;

    private bool disposed;

    #endregion

    #region Constructors

    public WorkVisualCodeEditor(IEditorEnvironment editorEnvironment, IFileAccess combinedFileAccess)
    {
      this.editorEnvironment = editorEnvironment ?? throw new ArgumentNullException(nameof(editorEnvironment));
      FileAccess = combinedFileAccess ?? throw new ArgumentNullException(nameof(combinedFileAccess));
    }

    #endregion

    #region Private properties

    private IFileAccess FileAccess { get; }

    #endregion

    #region Public methods

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion

    #region ICodeEditor implementations

    public int LineCursorIsOn
    {
      get { return GetEditor().TextArea.Caret.Line - 1; }
      set { GetEditor().TextArea.Caret.Line = value + 1; }
    }

    public int LineInstructionPointerIsOn { get; }

    public bool IsProgramSelected { get; }

    public bool IsReadOnly => GetEditor().IsReadOnly;

    /// <summary>
    /// Among the foldings that contain the caret offset, the last folded one is taken. The result
    /// is true only when the caret sits on that folding's start line, and false when no folding is
    /// folded.
    /// </summary>
    public bool IsCursorOnClosedFold
    {
      get
      {
        var landaliaTextEditor = GetEditor();
        var foldingManager = landaliaTextEditor?.GetService<LandaliaFoldingManager>();

        ReadOnlyCollection<LandaliaFoldingSection> foldingSection = foldingManager?.GetFoldingsContaining(landaliaTextEditor.CaretOffset);
        LandaliaFoldingSection lastFolding = foldingSection?.LastOrDefault(x => x.IsFolded);
        if (lastFolding == null)
        {
          return false;
        }

        return landaliaTextEditor.Document.GetLineByOffset(lastFolding.StartOffset).LineNumber == landaliaTextEditor.TextArea.Caret.Line;
      }
    }

    public LineSpan SelectionSpan
    {
      get
      {
        var selection = GetEditor().TextArea.Selection;
        // Lines are shifted to zero-based; columns are passed through as the editor reports them.
        return new LineSpan(selection.StartPosition.Line - 1, selection.StartPosition.Column, selection.EndPosition.Line - 1, selection.EndPosition.Column);
      }
    }

    public void RemoveSelection()
    {
      var editor = GetEditor();
      editor.Document.Remove(editor.SelectionStart, editor.SelectionLength);
    }

    public void SelectLine(int lineNumber)
    {
      var editor = GetEditor();
      var line = editor.Document.GetLineByNumber(lineNumber + 1);
      editor.Select(line.Offset, line.Length);
    }

    public void OpenCloseFoldCursorIsOn()
    {
    }

    #endregion

    #region ICodeRead implementations

    public string FileName => GetEditor().FilePath;
    public int LineCount => GetEditor().LineCount;

    public string GetLine(int lineNumber)
    {
      return FileAccess.GetText(GetPath(), lineNumber + 1);
    }

    public string GetLines(int startLine, int nrOfLines)
    {
      startLine++;

      if (nrOfLines == 1)
      {
        return FileAccess.GetText(GetPath(), startLine);
      }

      var path = GetPath();
      var end = startLine + nrOfLines;

      var sb = new StringBuilder();
      for (var i = startLine; i < end; i++)
      {
        sb.AppendLine(FileAccess.GetText(path, i));
      }

      return sb.ToString();
    }

    public Stream GetStream()
    {
      return FileAccess.OpenRead(GetPath());
    }

    #endregion

    #region ICodeWrite implementations

    public void InsertLines(int afterLine, string lines)
    {
      afterLine++;
      editorEnvironment.RefactoringManager.MakeChange(new InsertLineChange(GetPath(), afterLine, lines, true), true);
    }

    public void ReplaceLines(int startLine, int numberOfLines, string lines)
    {
      startLine++;
      // The end line is inclusive. Example: startLine 4 and numberOfLines 2 becomes 5 and 6, so
      // with numberOfLines 0 the end falls before the start.
      editorEnvironment.RefactoringManager.MakeChange(new ReplaceLinesChange(GetPath(), startLine, startLine + numberOfLines - 1, lines, true), true);
    }

    public void DeleteLines(int startLine, int numberOfLines)
    {
      startLine++;
      editorEnvironment.RefactoringManager.MakeChange(new RemoveLinesChange(GetPath(), startLine, startLine + numberOfLines - 1), true);
    }

    /// <summary>
    /// Works only with a KRL editor. It writes a DECL line into the current module's data file, not
    /// the editor's file. An existing declaration's line is replaced; otherwise the line is
    /// inserted at the ENDDAT line number minus one, so ENDDAT on 20 gives 19.
    /// </summary>
    public void Redeclare(string variableName, string variableType, string variableValue)
    {
      var krlEditor = GetEditor() as KrlEditor;
      if (krlEditor == null)
      {
        throw new InvalidOperationException("Editor not found");
      }

      var currentModule = krlEditor.KrlModelManager.GetModule(krlEditor.FilePath);

      IVariableDeclaration declaration;
      if (currentModule.DeclarationList.SymbolTable.TryGetDeclaration(variableName, out declaration))
      {
        var source = "DECL " + variableType + " " + variableName + " = " + variableValue;
        editorEnvironment.RefactoringManager.MakeChange(new ReplaceLineChange(currentModule.DatPath, declaration.Line, source, true), true);
      }
      else
      {
        var lineNumber = currentModule.DeclarationList.EndDat.Line - 1;

        var source = "DECL " + variableType + " " + variableName + " = " + variableValue;
        editorEnvironment.RefactoringManager.MakeChange(new InsertLineChange(currentModule.DatPath, lineNumber, source, true), true);
      }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Only records the disposed state; nothing else is released.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (disposed)
        {
          return;
        }

        disposed = true;
      }
    }

    private LandaliaTextEditor GetEditor()
    {
      if (editorEnvironment.CurrentEditor == null)
      {
        throw new InvalidOperationException();
      }

      return editorEnvironment.CurrentEditor;
    }

    private string GetPath()
    {
      return GetEditor().FilePath;
    }

    #endregion
  }
}
