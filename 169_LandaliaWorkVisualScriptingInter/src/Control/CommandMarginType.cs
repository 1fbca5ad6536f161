namespace Landalia.WorkVisual.Scripting.Interactive.Control;

/// <summary>
/// Determines command margin state, controls drawing and character index.
/// </summary>
internal enum CommandMarginType
{
    /// <summary> For free text lines. </summary>
    FreeText,

    /// <summary> For input lines. </summary>
    ScriptStart
}
