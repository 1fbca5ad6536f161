/*
 * Defines one build step: it exposes a weight, a required context, a title and an optional
 * message, and does its work in Run.
 */
using JetBrains.Annotations;

namespace BelneVel.CodeGeneration.Contracts
{
    public interface IBuildStep
    {
        int PrecentualWeight { get; }

        [NotNull]
        BuildContext Context { get; set; }

        [NotNull]
        string Title { get; }

        [CanBeNull]
        string Message { get; }

        void Run(IBuildRun buildRun); 
    }
}
