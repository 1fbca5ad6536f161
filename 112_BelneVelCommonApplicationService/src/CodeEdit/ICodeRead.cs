/*
 * Read-only view of a named code document, giving its line count, the text of one line or a range
 * of lines, and a stream of its content.
 */
namespace BelneVel.Common.ApplicationServices.CodeEdit {
  public interface ICodeRead : System.IDisposable {
    string FileName
    {
      get;
    }

    int LineCount
    {
      get;
    }

    string GetLine(int lineNumber);

    string GetLines(int startLine, int nrOfLines);

    System.IO.Stream GetStream();
  }
}
