using System;
using BelneVel.Atoms.Device;
using JetBrains.Annotations;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.OptionHandling.Contracts;

namespace BelneVel.AtomsServices.OptionHandling
{
    /// <summary>
    /// Wraps several option description extensions for testing purpose
    /// </summary>
    public class OptionDescriptionExtensionWrapper : IOptionDescriptionExtensionWrapper
    {
        /// <summary>
        /// Indicates if connected code generator for given <see cref="IOptionDescription"/> is available.
        /// Wrapper for <see cref="OptionPropertiesRoot.GetHasCodeGenerator"/>
        /// </summary>
        /// <returns>The <see langword="true" />, if a connected code generator is available, <see langword="false" /> otherwise.</returns>
        public bool HasCodeGenerator(IOptionDescription optionDescription)
        {
            // Both wrappers reject null before calling the static helper or extension.
            if (optionDescription == null)
            {
                throw new ArgumentNullException(nameof(optionDescription));
            }

            return OptionPropertiesRoot.GetHasCodeGenerator(optionDescription);
        }

        /// <summary>
        /// Wrapper for <see cref="BelneVel.AtomsServices.ExtensionMethods.OptionDescriptionExtensions.CheckIfOptionShouldBeIgnoredOnProjectActivation"/>
        /// Checks if the AF option should be ignored on project activation.
        /// </summary>
        /// <param name="optionDescription"></param>
        /// <returns></returns>
        public bool CheckIfOptionShouldBeIgnoredOnProjectActivation([NotNull] IOptionDescription optionDescription)
        {
            if (optionDescription == null)
            {
                throw new ArgumentNullException(nameof(optionDescription));
            }
            return optionDescription.CheckIfOptionShouldBeIgnoredOnProjectActivation();
        }
    }
}
