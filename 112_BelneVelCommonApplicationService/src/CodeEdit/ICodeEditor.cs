/*
 * Combines read and write access to one code document with editor state: the cursor line, the
 * instruction pointer line, the selection span, and the read-only and fold state. It also adds
 * commands to select a line, remove the selection and toggle the fold under the cursor.
 */
namespace BelneVel.Common.ApplicationServices.CodeEdit {
  public interface ICodeEditor : ICodeWrite, ICodeRead, System.IDisposable {
    int LineCursorIsOn
    {
      get;
      set;
    }

    int LineInstructionPointerIsOn
    {
      get;
    }

    bool IsProgramSelected
    {
      get;
    }

    bool IsReadOnly
    {
      get;
    }

    bool IsCursorOnClosedFold
    {
      get;
    }

    LineSpan SelectionSpan
    {
      get;
    }

    void RemoveSelection();

    void SelectLine(int lineNumber);

    void OpenCloseFoldCursorIsOn();
  }
}
