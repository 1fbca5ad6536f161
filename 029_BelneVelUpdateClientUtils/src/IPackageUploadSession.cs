/*
 * Disposable session set up from an instruction file that starts package uploads per update job,
 * with a settable cap on concurrent uploads.
 */
using System;
using BelneVel.Update.Core;

namespace BelneVel.Update.ClientUtils
{
    public interface IPackageUploadSession : IDisposable
    {
        IUpdateInstructionSet InstructionSet { get; }

        int MaxConcurrentUploads { get; set; }

        string InstructionFile { get; }

        void StartUploadForJob(IUpdateJob job);

        void Initialize(string instructionFile);
    }
}
