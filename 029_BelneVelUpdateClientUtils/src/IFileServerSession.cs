/*
 * Disposable session set up from an instruction file path that exposes the resulting instruction
 * set.
 */
using System;
using BelneVel.Update.Core;

namespace BelneVel.Update.ClientUtils
{
    public interface IFileServerSession : IDisposable
    {
        IUpdateInstructionSet InstructionSet { get; }

        void Initialize(string instructionFile);
    }
}
