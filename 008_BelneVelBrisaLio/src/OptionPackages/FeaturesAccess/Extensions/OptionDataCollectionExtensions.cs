/*
 * Looks up option data by name, ignoring case, and checks that its version lies within an optional
 * inclusive version range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.BrisaLio.OptionPackages.FeaturesAccess.Extensions
{
    public static class OptionDataCollectionExtensions
    {
        public static bool ContainsOptionData(this IEnumerable<OptionData> options,string optionName, Version minVersion = null, Version maxVersion = null)
        {
            var optionData = FindOptionData(options, optionName, minVersion, maxVersion);
            // Returns true when at least one entry matches; a null minVersion or maxVersion leaves
            // that side of the range open.
            return optionData != null;
        }

        private static OptionData FindOptionData(this IEnumerable<OptionData> options, string optionName, Version minVersion = null, Version maxVersion = null)
        {
            // Defaults of 0.0 and int.MaxValue.0 stand for an open lower and upper bound.
            var minVersionValue = minVersion ?? new Version(0, 0);
            var maxVersionValue = maxVersion ?? new Version(int.MaxValue, 0);
            return options.FirstOrDefault(FindOptionDataPredicate(optionName, minVersionValue, maxVersionValue));
        }

        private static Func<OptionData, bool> FindOptionDataPredicate(string optionName, Version minVersionValue, Version maxVersionValue)
        {
            return optionData =>
            {
                Version version = optionData.Version.ToSystemVersion();
                // The range is inclusive: with minVersion 2.0, option data named "pkg" with
                // version 2.0 matches a search for "PKG".
                return optionData.Name.Equals(optionName, StringComparison.InvariantCultureIgnoreCase)
                       && version >= minVersionValue && version <= maxVersionValue;
            };
        }
    }
}
