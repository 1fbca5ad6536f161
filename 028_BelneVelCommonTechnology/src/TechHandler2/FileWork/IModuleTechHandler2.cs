/*
 * Declares the editing surface over one program module. It covers reading and changing its lines,
 * the cursor and selection state, and rewriting folds located through its FoldModel. It also
 * covers redeclaring variables in the module or globally. The fold-relative inserts return an int,
 * while plain InsertLines returns nothing.
 */
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.Technology.Krl;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;

namespace BelneVel.Common.Technology.TechHandler2.FileWork
{
   public interface IModuleTechHandler2
   {
      #region Properties

      bool CursorWasOnClosedFoldOnOpening { get; set; }
      string FileName { get; }
      FoldModel FoldModel { get; }
      bool IsCursorOnClosedFold { get; }
      bool IsProgramSelected { get; }

      bool IsReadOnly { get; }
      KrlModel KrlModel { get; }
      int LineCount { get; }

      int LineCursorIsOn { get; set; }
      int LineCursorWasOnOpening { get; set; }
      LineSpan SelectionSpan { get; }


      #endregion

      #region Methods

      /// <summary>
      /// Turns the DAT Module into a code read until dispose is called
      /// </summary>
      ICodeRead DatToCodeRead();
      void DeleteLines(int startLine, int numberOfLines);
      /// <summary>
      /// Dispose is a plain member, not IDisposable, so a using statement does not accept this
      /// interface type and callers must call it themselves.
      /// </summary>
      void Dispose();

      /// <summary>
      /// Get line from provider
      /// </summary>
      string GetLine(int lineNumber);

      Stream GetStream();
      void InsertLines(int afterLine, string lines);

      int InsertLinesAfterCurrentFold(string lines);

      int InsertLinesAfterCurrentTopLevelFold(string lines);

      int InsertLinesAfterFoldOfLine(int lineNumber, string lines);
      void OpenCloseFoldCursorIsOn();
      void Redeclare(GenericStructure structure);
      void Redeclare(string variableName, string variableType, string variableValue);
      void Replace(FoldModelFold foldModelFold, string lines);
      void GlobalRedeclare(GenericStructure structure);
      void GlobalRedeclare(string variableName, string variableType, string variableValue);

      /// <summary>
      /// Convenience method
      /// </summary>
      void ReplaceCurrentFold(string lines);

      /// <summary>
      /// Convenience method
      /// </summary>
      void ReplaceCurrentTopLevelFold(string lines);

      void ReplaceFold(FoldModelFold fold, string lines);
      void ReplaceFoldAtLine(int lineNumber, string lines);
      /// <summary>
      /// This method takes no line number, so the line it replaces at has to come from state the
      /// handler holds, such as LineCursorWasOnOpening.
      /// </summary>
      void ReplaceFoldAtLineWhereCursorWasOnOpening(string lines);
      /// <summary>
      /// Unlike ReplaceFold, this takes lists of folds and texts side by side, together with a
      /// single numberOfLinesToReplace count for the whole call.
      /// </summary>
      void ReplaceFolds(List<FoldModelFold> fold, List<string> lines, int numberOfLinesToReplace);
      void SelectLine(int p);
      #endregion
   }
}
