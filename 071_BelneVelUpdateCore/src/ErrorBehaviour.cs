/*
 * Per-instruction choice, read through IUpdateInstruction.ErrorBehaviour, of stopping, continuing
 * or rolling back on error.
 */
namespace BelneVel.Update.Core
{
    public enum ErrorBehaviour
    {
        StopExecuting,
        ContinueExecuting,
        RollBack
    }
}
