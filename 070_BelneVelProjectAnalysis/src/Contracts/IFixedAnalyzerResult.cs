/*
 * Lets a result report whether it survives the next analysis run.
 */
namespace BelneVel.ProjectAnalysis.Contracts
{
    public interface IFixedAnalyzerResult
    {
        bool StillAvailableAfterNextAnalyzeCall();
    }
}
