/*
 * Chooses suggested IO numbers for a controller type and firmware version from configured rules.
 * The constructor sets aside as default the first rule whose type and version ranges are both
 * empty and keeps its numbers parsed. The remaining rules are ordered so that those without '*' in
 * their type range are tried first. GetSupportedIoNumbers returns the numbers of the first rule
 * whose type and version ranges both match, or the default numbers when none does.
 */
using System.Collections.Generic;
using System.Linq;

using BelneVel.CoreUtil.Misc;

namespace BelneVel.AtomsServices
{
  internal class ControllerIoNumberSelector
  {
    private readonly IEnumerable<int> defaultSupportedIoNumbers;
    private readonly IEnumerable<ControllerIoNumberConfiguration> ioNumberConfigs;
    private readonly KrcTypeParser krcTypeParser = new KrcTypeParser();

    private readonly VersionRangeParser versionRangeParser = new VersionRangeParser();

    public ControllerIoNumberSelector(IEnumerable<ControllerIoNumberConfiguration> ioNumberConfigurations)
    {
      var configurations = ioNumberConfigurations.ToList();

      var defaultConfiguration = configurations.FirstOrDefault(c =>
                                                               string.IsNullOrEmpty(c.KrcTypeRange) && string.IsNullOrEmpty(c.VersionRange));

      defaultSupportedIoNumbers = (defaultConfiguration != null)
        ? SplitIoNumbers(defaultConfiguration.SuggestedIoNumbers)
        : new List<int>();

      // false sorts before true and OrderBy is stable, so rules without a wildcard keep their
      // configured order ahead of '*' rules; the query is deferred and runs again on each lookup.
      ioNumberConfigs = configurations.Where(c => c != defaultConfiguration)
        .OrderBy(c => c.KrcTypeRange.Contains("*"));
    }

    public IEnumerable<int> GetSupportedIoNumbers(string controllerType, string firmwareVersion)
    {
      // A null or empty firmware version skips rule matching and yields the default numbers.
      if (string.IsNullOrEmpty(firmwareVersion))
      {
        return defaultSupportedIoNumbers;
      }

      var configuration = ioNumberConfigs.FirstOrDefault(c =>
                                                         krcTypeParser.IsInRange(controllerType, c.KrcTypeRange) &&
                                                         versionRangeParser.IsInRange(firmwareVersion, c.VersionRange));
      return configuration != null ? SplitIoNumbers(configuration.SuggestedIoNumbers) : defaultSupportedIoNumbers;
    }

    private static IEnumerable<int> SplitIoNumbers(string suggestedIoNumbers)
    {
      var ioNumbers = new List<int>();
      // Example: " 1, x,3 " gives [1, 3], because entries that don't parse as int are dropped
      // without error.
      foreach (var ioNumber in suggestedIoNumbers.Split(',').Select(p => p.Trim()))
      {
        int intIoNumber;
        if (int.TryParse(ioNumber, out intIoNumber))
        {
          ioNumbers.Add(intIoNumber);
        }
      }
      return ioNumbers;
    }
  }
}
