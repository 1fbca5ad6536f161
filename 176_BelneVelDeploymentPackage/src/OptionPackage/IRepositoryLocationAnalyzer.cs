/*
 * Answers whether the given path is a valid local repository.
 */
namespace BelneVel.DeploymentPackage.OptionPackage
{
    public interface IRepositoryLocationAnalyzer
    {
        bool IsValidLocalRepository(string repositoryPath);
    }
}
