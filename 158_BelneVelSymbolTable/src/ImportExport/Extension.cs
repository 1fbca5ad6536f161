/*
 * Pairs a file extension, without its dot, with the separator between name and text on each line.
 */
namespace BelneVel.SymbolTable.ImportExport
{
  public class Extension
  {
    public string Value { get; private set; }
    public char SplitChar { get; private set; }

    public Extension(string value, char splitChar)
    {
      Value = value;
      SplitChar = splitChar;
    }

    public override string ToString()
    {
      return Value;
    }
  }
}
