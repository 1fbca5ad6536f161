/*
 * Returns supported or unsupported KRC version strings for a kop file, read from metadata or
 * version ini.
 */
namespace BelneVel.AtomsServices.OptionHandling.Contracts
{
    public interface ILegacyDependencyReader
    {
        string GetSupportedKrcVersionsFromMetadata(string kopFileName);

        string GetSupportedKrcVersionsFromVersionIni(string kopFileName);

        string GetUnsupportedKrcVersionsFromVersionIni(string kopFileName);
    }
}
