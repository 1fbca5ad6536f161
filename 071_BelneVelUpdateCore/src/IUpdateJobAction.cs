/*
 * Per-instruction unit of a job with its own Id, state, download progress and executing progress.
 */
namespace BelneVel.Update.Core
{
    public interface IUpdateJobAction
    {
        string Id { get; }

        IUpdateInstruction Instruction { get; }

        UpdateJobActionState State { get; }

        IUpdateDownloadProgress DownloadProgress { get; }

        IUpdateProgress ExecutingProgress { get; }
    }
}
