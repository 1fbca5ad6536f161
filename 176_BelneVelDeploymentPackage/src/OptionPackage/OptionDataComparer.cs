using System.Collections.Generic;

using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Compares two <see cref="OptionData"/> instances.
    /// </summary>
    internal class OptionDataComparer : IComparer<OptionData>
    {
        /// <summary>
        /// Compares two <see cref="OptionData"/> instances.
        /// </summary>
        /// <param name="x">The first instance.</param>
        /// <param name="y">The second instance.</param>
        /// <returns>
        /// The value of the comparison - 0 if equal; -1 if the first instance if less than the second instance; 1 if the first instance is greater than the second instance.
        /// </returns>
        public int Compare(OptionData x, OptionData y)
        {
            // Nulls sort first: two nulls are equal, and a null is less than any instance.
            if (x == null && y == null)
            {
                return 0;
            }

            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            // Names are compared ordinally, so case matters and "B" sorts before "a"; the version
            // is only compared when the names match exactly.
            var result = string.CompareOrdinal(x.Name, y.Name);
            if (result != 0)
            {
                return result;
            }

            // Both versions are converted to System.Version, so "1.10" sorts after "1.9" instead
            // of being compared as text.
            return x.Version.ToSystemVersion().CompareTo(y.Version.ToSystemVersion());
        }
    }
}
