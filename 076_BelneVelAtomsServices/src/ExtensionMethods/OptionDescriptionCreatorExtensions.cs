using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling;

namespace BelneVel.AtomsServices.ExtensionMethods
{
    public static class OptionDescriptionCreatorExtensions
    {
        /// <summary>
        /// The creator recorded in the option's properties (see <see cref="OptionPropertiesRoot.GetCreator"/>).
        /// </summary>
        public static string GetCreator(this IOptionDescription optionDescription)
        {
            return OptionPropertiesRoot.GetCreator(optionDescription);
        }
    }
}
