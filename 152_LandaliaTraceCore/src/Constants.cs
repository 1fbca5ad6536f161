using CommunityToolkit.Mvvm.Messaging;

namespace Landalia.Trace.Core;

/// <summary>
/// Shared names and defaults for the trace frontends; the messenger holds recipients weakly, so a
/// recipient that is no longer referenced elsewhere stops receiving messages.
/// </summary>
public static class Constants
{
    /// <summary>
    /// Dieser Messenger kann von den Frontends verwendet werden, um Nachrichten zu senden und zu empfangen.
    /// </summary>
    public static IMessenger Messenger { get; } = new WeakReferenceMessenger();

    public static readonly string ApplicationThemeChanged = nameof(ApplicationThemeChanged);
    public static readonly string DiagramColorsUpdated    = nameof(DiagramColorsUpdated);
    public static readonly string DiagramColorsUpdating   = nameof(DiagramColorsUpdating);
    public static readonly double DefaultUpperLimitValue  = 100.0;
    public static readonly double DefaultLowerLimitValue  = -100.0;
}
