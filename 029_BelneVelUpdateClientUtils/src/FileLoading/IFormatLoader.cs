/*
 * Contract for one instruction file format: CanLoad probes a path, and Load reads it into an
 * instruction set.
 */
using BelneVel.Update.Core;

namespace BelneVel.Update.ClientUtils.FileLoading
{
    public interface IFormatLoader
    {
        string Name { get; }

        bool CanLoad(string filePath);

        IUpdateInstructionSet Load(string filePath);
    }
}
