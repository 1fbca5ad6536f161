/*
 * Checks a proposed name and returns a localized error message, or null when the name is
 * acceptable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BelneVel.UpdateManager.Utils
{
    public class FileNameValidator : IFileNameValidator
    {
        private static HashSet<char> invalidChars;

        /// <summary>
        /// Checks run in order and the first failure wins: blank, leading space, trailing space,
        /// then the first invalid character. For example, a name that ends in a space and also
        /// holds an invalid character reports only the trailing space.
        /// </summary>
        public string ValidateName(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return CommonResources.UpdateManager_NameNullOrEmpty;
            }

            if (value.StartsWith(" "))
            {
                return CommonResources.UpdateManager_NameStartsWithWhitespace;
            }

            if (value.EndsWith(" "))
            {
                return CommonResources.UpdateManager_NameEndsWithWhitespace;
            }

            foreach (char c in value)
            {
                if (InvalidChars.Contains(c))
                {
                    return string.Format(CommonResources.UpdateManager_InvalidCharacter, c);
                }
            }

            return null;
        }

        /// <summary>
        /// Built once on first use and shared by all instances; the set is the union of invalid
        /// path characters and invalid file-name characters.
        /// </summary>
        private static HashSet<char> InvalidChars
        {
            get
            {
                if (invalidChars != null)
                {
                    return invalidChars;
                }

                invalidChars = new HashSet<char>(Path.GetInvalidPathChars().Select(c => c).Union(Path.GetInvalidFileNameChars().Select(c => c)));
                return invalidChars;
            }
        }
    }
}
