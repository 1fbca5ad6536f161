/*
 * Creates an ILegacyDependencyReader for the kop file at the given path.
 */
namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    public interface ILegacyDependencyReaderFactory
    {
        ILegacyDependencyReader CreateReader(string kopFilePath);
    }
}
