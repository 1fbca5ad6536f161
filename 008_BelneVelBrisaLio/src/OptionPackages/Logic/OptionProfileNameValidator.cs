using System.Collections.Generic;
using System.Linq;
using BelneVel.Common.ResourceAccess;
using BelneVel.BrisaLio.OptionPackages.ViewModels;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    /// <summary>
    /// Represents a validator which validates an option profile name.
    /// </summary>
    public class OptionProfileNameValidator : IOptionProfileNameValidator
    {
        private static readonly char[] InvalidPathChars = { '\\', '/', ':', '*', '|', '<', '>', '"', '?' };
        private readonly IIndexedResourceAccessor resourceAccessor;

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionProfileNameValidator"/> class.
        /// </summary>
        /// <param name="resourceAccessor">The string resource accessor.</param>
        public OptionProfileNameValidator(IIndexedResourceAccessor resourceAccessor)
        {
            this.resourceAccessor = resourceAccessor;
        }

        /// <summary>
        /// Validates a profile name.
        /// </summary>
        /// <param name="name">The profile name to validate.</param>
        /// <param name="profiles">The profiles.</param>
        /// <param name="initialValue">The initial value.</param>
        /// <returns>
        /// A validation result containing whether the profile name is valid or not and if not why not.
        /// </returns>
        public NameValidationResult Validate(string name, IList<ProfileData> profiles, string initialValue)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return new NameValidationResult(false, this.resourceAccessor.Strings["ProfileNameValidationErrorEmpty"]);
            }

            // Leading or trailing spaces are rejected, but other surrounding whitespace such as
            // tabs gets through this check.
            if (name.StartsWith(" ") || name.EndsWith(" "))
            {
                return new NameValidationResult(false, this.resourceAccessor.Strings["ProfileNameValidationErrorWhitespace"]);
            }

            // These are characters that Windows does not allow in file names.
            if (name.Any(c => InvalidPathChars.Contains(c)))
            {
                return new NameValidationResult(false, this.resourceAccessor.Strings["ProfileNameValidationErrorIllegalCharacters"]);
            }

            // Duplicates are compared without regard to case; keeping the name the profile started
            // with, in any casing, is not counted as a duplicate.
            if (profiles.Any(profile => profile.Name.Equals(name, System.StringComparison.InvariantCultureIgnoreCase))
                && !name.Equals(initialValue, System.StringComparison.InvariantCultureIgnoreCase))
            {
                return new NameValidationResult(false, this.resourceAccessor.Strings["ProfileNameValidationAlreadyExists"]);
            }

            // A valid result carries no message.
            return new NameValidationResult(true, null);
        }
    }
}
