namespace Landalia.Trace.Core.Model;

/// <summary>
/// Objekt, welches die Parameter einer Achse enthält
/// </summary>
public record AxisSettings(string Unit, string Title);
