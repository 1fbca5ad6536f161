/*
 * Lets callers read an option description's installation type and its integrated-install flag as
 * extension calls. Both methods only forward to the static methods of OptionPropertiesRoot, so any
 * rule about null input or defaults lives there.
 */
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.Contracts;

namespace BelneVel.AtomsServices.OptionHandling
{
    /// <summary>
    /// Extension forms of the installation properties kept in <see cref="OptionPropertiesRoot"/>.
    /// </summary>
    public static class OptionDescriptionInstallationExtensions
    {
        public static OptionInstallationType GetOptionInstallationType(this IOptionDescription optionDescription) => OptionPropertiesRoot.GetOptionInstallationType(optionDescription);

        public static bool GetOptionInstallIntegrated(this IOptionDescription optionDescription) => OptionPropertiesRoot.GetOptionInstallIntegrated(optionDescription);
    }
}
