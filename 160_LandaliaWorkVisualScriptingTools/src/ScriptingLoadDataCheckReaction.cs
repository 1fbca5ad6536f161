/*
 * Enumerates three named reactions; None is zero and so the default value.
 */
namespace Landalia.WorkVisual.Scripting.ToolsAndBases
{
    public enum ScriptingLoadDataCheckReaction
    {
        None,
        Warnonly,
        Stoprobot,
    }
}
