/*
 * Reads and writes the lines of one fixed file path without needing an open editor. Callers use
 * zero-based line numbers, which are shifted to one-based. Reads go through the given file access;
 * edits are submitted to the refactoring manager as change objects.
 */
using System;
using System.IO;
using System.Text;
using JetBrains.Annotations;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Krl;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Technology
{
  public class WorkVisualCodeWrite : ICodeWrite
  {
    #region Private fields

    private readonly string path;
    private readonly IRefactoringManager refactoringManager;

    #endregion

    #region Constructors

    public WorkVisualCodeWrite(
      string path,
      IFileAccess fileAccess,
      IRefactoringManager refactoringManager,
      [NotNull] IKrlModule module)
    {
      this.path = path;
      this.refactoringManager = refactoringManager ?? throw new ArgumentNullException(nameof(refactoringManager));
      FileAccess = fileAccess ?? throw new ArgumentNullException(nameof(fileAccess));
      Module = module;
    }

    #endregion

    #region ICodeRead Implementation

    public string FileName => path;
    /// <summary>
    /// Always reports 0, whatever the file holds.
    /// </summary>
    public int LineCount => 0;

    public string GetLine(int lineNumber)
    {
      ++lineNumber;
      return FileAccess.GetText(path, lineNumber);
    }

    public string GetLines(int startLine, int nrOfLines)
    {
      startLine++;

      var end = startLine + nrOfLines;

      var stringBuilder = new StringBuilder();
      for (var i = startLine; i < end; i++)
      {
        stringBuilder.AppendLine(FileAccess.GetText(path, i));
      }

      return stringBuilder.ToString();
    }

    public Stream GetStream()
    {
      return FileAccess.OpenRead(path);
    }

    #endregion

    #region ICodeWrite Implementation

    public void InsertLines(int afterLine, string lines)
    {
      afterLine++;
      refactoringManager.MakeChange(new InsertLineChange(path, afterLine, lines, true), true);
    }

    public void ReplaceLines(int startLine, int numberOfLines, string lines)
    {
      startLine++;
      refactoringManager.MakeChange(new ReplaceLinesChange(path, startLine, startLine + numberOfLines - 1, lines, true), true);
    }

    public void DeleteLines(int startLine, int numberOfLines)
    {
      startLine++;
      refactoringManager.MakeChange(new RemoveLinesChange(path, startLine, startLine + numberOfLines - 1), true);
    }

    /// <summary>
    /// Needs the module given to the constructor, which does not check it for null. The DECL line
    /// replaces an existing declaration or is inserted at the ENDDAT line minus one, in this
    /// writer's own path.
    /// </summary>
    public void Redeclare(string variableName, string variableType, string variableValue)
    {
      if (Module == null)
      {
        throw new NotSupportedException("Redeclare is not supported when module is not available");
      }

      IVariableDeclaration declaration;
      if (Module.DeclarationList.SymbolTable.TryGetDeclaration(variableName, out declaration))
      {
        var source = "DECL " + variableType + " " + variableName + " = " + variableValue;
        refactoringManager.MakeChange(new ReplaceLineChange(path, declaration.Line, source, true), true);
      }
      else
      {
        var lineNumber = Module.DeclarationList.EndDat.Line - 1;

        var source = "DECL " + variableType + " " + variableName + " = " + variableValue;
        refactoringManager.MakeChange(new InsertLineChange(path, lineNumber, source, true), true);
      }
    }

    public void Dispose()
    {
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Has a public setter, so it can be replaced after construction. Reads use whatever is set at
    /// call time.
    /// </summary>
    public IFileAccess FileAccess { get; set; }

    public IKrlModule Module { get; }

    #endregion
  }
}
