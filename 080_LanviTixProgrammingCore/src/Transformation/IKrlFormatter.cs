namespace LanviTix.ProgrammingCore.Transformation;

/// <summary>
/// Interface that defines the basic behavior of KRL formatters.
/// </summary>
// ReSharper disable once InconsistentNaming
public interface IKrlFormatter
{
    /// <summary>
    /// Formats the given KRL source.
    /// </summary>
    string FormatSrc(string content);

    /// <summary>
    /// Formats the given KRL data.
    /// </summary>
    string FormatDat(string content);
}
