/*
 * Builds an IKopFileInfo description for a given path.
 */
namespace BelneVel.Common.OptionPackage
{
    public interface IKopFileInfoBuilder
    {
        Contracts.IKopFileInfo BuildKopFileInfo(string path);
    }
}
