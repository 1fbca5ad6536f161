/// <summary>
/// Immutable pair of an absolute path and an invalid-character string, both set only through the
/// constructor.
/// </summary>
public class DirectoryNameResult
{
    public DirectoryNameResult(string absolutPath, string invalidCharacter)
    {
        AbsolutPath = absolutPath;
        InvalidCharacter = invalidCharacter;
    }

    public string AbsolutPath { get; }
    public string InvalidCharacter { get; }
}
