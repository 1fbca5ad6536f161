/*
 * Flags a device controller that has more than one of three safety options and offers a fix that
 * removes each one. Analyze looks up each option ID with GetOption and collects the matches. If
 * more than one matches, it yields a single error, whose fixes come from
 * ComputeSolutionsForMoreThanOneOption. The error text and the fix labels both come from one
 * resource accessor, which is created on first use and then reused.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.Common.ResourceAccess;
using BelneVel.ProjectAnalysis.Analyzers;
using BelneVel.ProjectAnalysis.Contracts;

namespace BelneVel.SafetyConfig.Analyzers
{
    /// <summary>
    /// Analyzer for checking if more than one Safety options was uploaded.
    /// </summary>
    public class SafetyOptionAnalyzer : AnalyzerBase<IDeviceController>
    {
        #region Private Members

        private const string SafeOperationOptionId = "SafeOperation";
        private const string SafeRangeMonitoringOptionId = "SafeRangeMonitoring";
        private const string SafeSingleBrakeOptionId = "SafeSingleBrake";

        private IIndexedResourceAccessor safetyWorkVisualResources;

        /// <summary>
        /// The first read creates the accessor and stores it in the field, and later reads return
        /// that same instance.
        /// </summary>
        private IIndexedResourceAccessor SafetyWorkVisualResources
        {
            get
            {
                return safetyWorkVisualResources ?? (safetyWorkVisualResources = new FrameworkResourceAccessor("SafetyConfigWorkVisual")); // using framework module as ressource access
            }
        }
        #endregion
        public override IEnumerable<AnalyzerResult> Analyze(IDeviceController controller)
        {
            // The order of this list sets the order in which the fixes are listed.
            var optionIdsToCheck = new List<string>
            {
                SafeOperationOptionId,
                SafeRangeMonitoringOptionId,
                SafeSingleBrakeOptionId
            };

            var optionsFound = new List<IOptionDescription>();
            foreach (var optionId in optionIdsToCheck)
            {
                var foundOption = GetOption(controller, optionId);
                if (foundOption != null)
                {
                    optionsFound.Add(foundOption);
                }
            }

            // Zero or one match yields nothing. For example, if SafeOperation and SafeSingleBrake
            // are both present, the count is 2, so there is one error with two removal fixes.
            // Because the method uses yield, none of this runs until the result is enumerated.
            if (optionsFound.Count > 1)
            {
                yield return AnalyzerResult.Error(
                    this,
                    "#MoreThanOneSafetyOptionFound", 
                    SafetyWorkVisualResources.GetString(null, "MoreThanOneSafetyOptionFound"),
                    ComputeSolutionsForMoreThanOneOption(optionsFound));
            }
        }

        private static IOptionDescription GetOption(IDeviceController deviceController, string identifier)
        {
            // Identifiers match without regard to case, so "safeoperation" matches SafeOperation.
            // Only the first match is returned, and null is returned when nothing matches.
            return deviceController.Options.FirstOrDefault(option => string.Compare(identifier, option.Identifier, System.StringComparison.InvariantCultureIgnoreCase) == 0);
        }

        private Solution[] ComputeSolutionsForMoreThanOneOption(IEnumerable<IOptionDescription> optionsFound)
        {
            var result = new List<Solution>();
            foreach (var option in optionsFound)
            {
                var solution = new Solution(
                    SafetyWorkVisualResources.GetString(null, "RemoveSafetyOption", option.Identifier),
                    o =>
                    {
                        // The callback receives an object, and anything that is not an
                        // IOptionDescription returns false without changing the controller.
                        var optionToRemove = o as IOptionDescription;
                        if (optionToRemove == null)
                        {
                            return false;
                        }

                        // EndUpdate runs after Remove and inside the using block, so the
                        // transaction is ended before it is disposed. If Remove throws, EndUpdate
                        // is skipped and only the dispose runs.
                        using (var osTrans = new OsTrans(optionToRemove))
                        {
                            optionToRemove.Remove();
                            osTrans.EndUpdate();
                        }

                        return true;
                    }, 
                    option);

                result.Add(solution);
            }

            return result.ToArray();
        }
    }
}
