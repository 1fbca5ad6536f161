/*
 * Builds output from a platform model, with a separate pre-build step.
 */
using BelneVel.CodeGeneration;

namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
    public interface IFileBuilder
    {
        void Build(IPlatformModel model);

        void DoPreBuildActions(IPlatformModel model);
    }
}
