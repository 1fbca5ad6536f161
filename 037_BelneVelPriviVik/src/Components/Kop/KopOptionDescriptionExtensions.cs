namespace BelneVel.PriviVik.Components.Kop
{
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.OptionHandling;
    using BelneVel.AtomsServices.OptionHandling.Contracts;
    using BelneVel.AtomsServices.OptionHandling.Contracts.KopFileInformation;
    using BelneVel.PriviVik.DataContracts;

    /// <summary>
    /// The option properties of a package's option description as the information window shows them.
    /// </summary>
    internal static class KopOptionDescriptionExtensions
    {
        /// <summary>
        /// Manual, Integrated and Hybrid keep their value; every other installation type is Undefined.
        /// </summary>
        public static OptionType GetOptionInstallationType(this IOptionDescription option)
        {
            var installationType = OptionPropertiesRoot.GetOptionInstallationType(option);
            return installationType <= OptionInstallationType.Hybrid ? (OptionType)(int)installationType : OptionType.Undefined;
        }

        public static string GetContact(this IOptionDescription option)
        {
            return OptionPropertiesRoot.GetContact(option);
        }

        /// <summary>
        /// Null for a package without option description.
        /// </summary>
        public static KopFileInformation GetKopFileInformation(this IOptionDescription option)
        {
            return OptionPropertiesRoot.GetKopFileInformation(option);
        }
    }
}
