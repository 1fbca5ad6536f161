/*
 * Reads and writes a ProfileSwitchConfiguration, so callers can load it with GetConfiguration,
 * change it and store it with WriteConfiguration.
 */
namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection
{
    public interface IProfileSwitchConfigurationAccessor
    {
        ProfileSwitchConfiguration GetConfiguration();
        void WriteConfiguration(ProfileSwitchConfiguration configuration);
    }
}
