/*
 * Names the two modes a script can run in: Debug or Release.
 */
namespace Landalia.WorkVisual.Scripting.Interactive.ViewModel
{
    public enum ScriptExecutionMode
    {
        Debug,
        Release
    }
}
