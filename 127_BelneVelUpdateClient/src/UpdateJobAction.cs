/*
 * Holds one action of a job: its id and instruction are fixed, while its state and progress are
 * replaced from inside the assembly as the service reports them.
 */
using BelneVel.Update.Core;

namespace BelneVel.Update.Client
{
    public class UpdateJobAction : IUpdateJobAction
    {
        public UpdateJobAction(string id, IUpdateInstruction instruction, UpdateJobActionState state,
            IUpdateDownloadProgress downloadProgress, IUpdateProgress executingProgress)
        {
            Id = id;
            Instruction = instruction;
            State = state;
            DownloadProgress = downloadProgress;
            ExecutingProgress = executingProgress;
        }

        public string Id { get; }

        public IUpdateInstruction Instruction { get; }

        public UpdateJobActionState State { get; internal set; }

        /// <summary>
        /// Stays as passed in, possibly null, until UpdateJob.SetActionDownloadProgress replaces
        /// it.
        /// </summary>
        public IUpdateDownloadProgress DownloadProgress { get; internal set; }

        public IUpdateProgress ExecutingProgress { get; internal set; }

        public override string ToString()
        {
            return $"{Id}: {Instruction.ToDisplayString()} {State}";
        }
    }
}
