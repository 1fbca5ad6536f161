/*
 * Treats two option descriptions as equal when their identifiers match exactly and their
 * normalized minimum versions are equal; two nulls are equal, one null is not.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.CodeGeneration.CodeGeneration.Rules
{
    public class OptionIdVersionComparer : IEqualityComparer<IOptionDescription>
    {
        public bool Equals(IOptionDescription option1, IOptionDescription option2)
        {
            if (option1 == null && option2 == null)
            {
                return true;
            }

            if (option1 == null)
            {
                return false;
            }

            if (option2 == null)
            {
                return false;
            }

            return option1.Identifier == option2.Identifier &&
                   option1.MinVersion.NormalizeVersion() == option2.MinVersion.NormalizeVersion();
        }

        public int GetHashCode(IOptionDescription option)
        {
            // The hash joins the identifier and the normalized version string, so options equal
            // under Equals hash alike; a null normalized version adds nothing to the string.
            return (option.Identifier + option.MinVersion.NormalizeVersion()?.ToString()).GetHashCode();
        }
    }
}
