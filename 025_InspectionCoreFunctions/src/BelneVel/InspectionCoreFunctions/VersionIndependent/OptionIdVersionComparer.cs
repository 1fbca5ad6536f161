/*
 * Treats two option descriptions as equal when their Identifier matches and their MinVersion
 * values agree after NormalizeVersion; two nulls are equal, and one null is unequal. GetHashCode
 * hashes the identifier joined with the normalized version, so equal options hash alike.
 */
using BelneVel.Atoms.Device;
using System.Collections.Generic;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.InspectionCoreFunctions.VersionIndependent
{
    public class OptionIdVersionComparer : IEqualityComparer<IOptionDescription>
    {
        public bool Equals(IOptionDescription option1, IOptionDescription option2)
        {
            if (option1 == null && option2 == null)
                return true;
            else if (option1 == null)
                return false;
            else if (option2 == null)
                return false;

            return option1.Identifier == option2.Identifier && option1.MinVersion.NormalizeVersion() == option2.MinVersion.NormalizeVersion();
        }

        public int GetHashCode(IOptionDescription option)
        {
            return (option.Identifier + option.MinVersion.NormalizeVersion()).GetHashCode();
        }
    }
}
