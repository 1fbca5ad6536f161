using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.MadaConfiguration.WorkVisual.EnableAdditionalAxes
{
    using EnableAdditionalAxes = BelneVel.AtomsServices.EnableAdditionalAxes.EnableAdditionalAxes;

    public static class EnableAdditionalAxesHelpers
    {
        /// <summary>
        /// Largest option digit; the options run from 1 to this value.
        /// </summary>
        private static int MaxEnableAxes = 6;

        private static IEnumerable<int> AllOptionsDigits
        {
            get
            {
                for (var i = 1; i <= MaxEnableAxes; i++)
                {
                    yield return i;
                }
            }
        }

        /// <summary>
        /// Calculates which number of axes should be enabled via options to fulfill required axes count based on best unused options
        /// </summary>
        /// <param name="controller">The device controller</param>
        /// <param name="axesToEnable">The amount of axes needed</param>
        /// <returns>the count of the axes to be enabled</returns>
        public static IEnumerable<int> CalculateAggregationOptions(IDeviceController controller, int axesToEnable)
        {
            // Digits already used are removed from the candidates, so each option digit is added
            // at most once.
            var supportedAxesOfUsedOptions = CurrentlyUsedOptions(controller).Select(GetSupportedAdditionalAxes);
            var except = AllOptionsDigits.Except(supportedAxesOfUsedOptions).OrderBy(i => i).ToList();

            while (axesToEnable > 0)
            {
                // The demand is capped at the largest digit. For example, 9 missing axes with
                // nothing used picks 6, then 3.
                var nextDigitToEnable = axesToEnable > MaxEnableAxes ? MaxEnableAxes : axesToEnable;
                // Stops early when every digit is already used, even if axes are still missing.
                if (!except.Any())
                {
                    yield break;
                }

                List<int> list;
                do
                {
                    list = except.Where(x => x >= nextDigitToEnable).ToList();
                } while (!list.Any() && nextDigitToEnable-- >= 0);

                var nextDigit = list.FirstOrDefault();
                yield return nextDigit;
                axesToEnable -= nextDigit;
                except = except.Except(new List<int> { nextDigit }).ToList();
            }
        }

        /// <summary>
        /// Calculates which option should be taken for the required amount of axes by bruteforce (biggest option at first and so on)
        /// </summary>
        /// <param name="axesToEnable">The required axes</param>
        /// <returns>the best combination of options for the required axes</returns>
        public static IEnumerable<int> CalculateReplacementOptions(int axesToEnable)
        {
            var axToAdd = axesToEnable;
            for (var i = MaxEnableAxes; i >= 1; i--)
            {
                if (axToAdd <= 0)
                {
                    yield break;
                }
                if (axToAdd >= i)
                {
                    yield return i;
                    axToAdd -= i;
                }
            }
        }

        /// <summary>
        /// Returns the option identifier for the given number
        /// </summary>
        /// <param name="count">The option number</param>
        /// <returns>option identifer</returns>
        public static string CreateOptionIdentifier(int count)
        {
            return $"{EnableAdditionalAxes.OptionPrefix}{count}{EnableAdditionalAxes.OptionSuffix}";
        }

        /// <summary>
        /// Returns the currently used additional axes options of the given device controller
        /// </summary>
        /// <param name="controller">the device controller to analyze</param>
        /// <returns>the currently used additional axes options</returns>
        public static IEnumerable<IOptionDescription> CurrentlyUsedOptions(IDeviceController controller)
        {
            // Only options whose identifier matches the additional axes pattern are included.
            return controller.Options.Where(x => EnableAdditionalAxes.OptionRegex.IsMatch(x.Identifier));
        }

        public static int ParseSupportedAxesDigit(string axesOption)
        {
            var axesOptionMatch = EnableAdditionalAxes.OptionRegex.Match(axesOption);
            if (axesOptionMatch.Success)
            {
                // Group 2 of the option pattern holds the axes digit.
                return int.Parse(axesOptionMatch.Groups[2].Value);
            }
            return 0;
        }

        /// <summary>
        /// Retrieves the supported ext axis count via the options.
        /// </summary>
        public static int GetSupportedAdditionalAxes(IEnumerable<string> installedOptions)
        {
            return GetEnabledExternalAxesDigits(installedOptions).Sum();
        }

        /// <summary>
        /// Retrieves the supported ext axis count via the options of the given device controller
        /// </summary>
        /// <param name="controller">the device controller</param>
        /// <param name="includeOtherOptions">true if other options enabling the same function should be considered, false otherwise</param>
        /// <returns>returns the supported ext axis count via the given device controller</returns>
        public static int GetSupportedAdditionalAxes(IDeviceController controller, bool includeOtherOptions)
        {
            // When other options are included, every controller option is summed; options without
            // the supported axes property add 0.
            return !includeOtherOptions
                ? CurrentlyUsedOptions(controller).Sum(GetSupportedAdditionalAxes)
                : controller.Options.Sum(GetSupportedAdditionalAxes);
        }

        private static IEnumerable<int> GetEnabledExternalAxesDigits([NotNull] IEnumerable<string> axesOptions)
        {
            foreach (var currentOptionDescription in axesOptions)
            {
                yield return ParseSupportedAxesDigit(currentOptionDescription);
            }
        }

        /// <summary>
        /// Reads the stored axes count property, not the identifier, and returns 0 when the
        /// property is absent.
        /// </summary>
        private static int GetSupportedAdditionalAxes(IOptionDescription optionDescription)
        {
            if (optionDescription.PropertiesRoot != null
                && optionDescription.PropertiesRoot.ContainsProperty(
                    EnableAdditionalAxes.SupportedAdditionalAxesIdentifier))
            {
                return
                    optionDescription.PropertiesRoot.GetValue<int>(
                        EnableAdditionalAxes.SupportedAdditionalAxesIdentifier);
            }
            return 0;
        }
    }
}
