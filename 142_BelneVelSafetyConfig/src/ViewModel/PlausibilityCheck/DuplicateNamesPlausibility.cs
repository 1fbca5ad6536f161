/*
 * Reports duplicate names among the monitoring spaces and tools that are in their views, as
 * plausibility errors. IsValid creates one error list and one list of already reported names. It
 * passes both first to the space-name check, then to the tool-name check, and then compares spaces
 * against tools itself. Because all three steps share the reported-names list, each name yields at
 * most one error, and whichever step meets it first decides which message it gets.
 */
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using System;
using System.Collections.Generic;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// Provides plausibility checks for duplicate object names.
    /// </summary>
    public class DuplicateNamesPlausibility : IPlausibilityCheck
    {
        /// <summary>
        /// The parameters needed for the plausibility checks.
        /// </summary>
        private readonly IDuplicateNamesPlausibilityParameters evaluationParameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="DuplicateNamesPlausibility"/> class.
        /// </summary>
        /// <param name="duplicateNamesPlausibilityParameters">Parameters, must not be null.</param>
        /// <exception cref="ArgumentNullException">The passed value is null.</exception>
        public DuplicateNamesPlausibility(IDuplicateNamesPlausibilityParameters duplicateNamesPlausibilityParameters)
        {
            // Rejecting null here lets IsValid and its helpers use the parameters without further
            // null checks.
            if (duplicateNamesPlausibilityParameters == null)
            {
                throw new ArgumentNullException("duplicateNamesPlausibilityParameters");
            }

            this.evaluationParameters = duplicateNamesPlausibilityParameters;
        }

        /// <summary>
        /// Determines if the plausibility of the given parameters is OK.
        /// </summary>
        /// <returns>
        /// Returns a list of occured plausibility errors. If no errors occured empty list is returned.
        /// </returns>
        public IList<IPlausibilityResult> IsValid()
        {
            List<IPlausibilityResult> errors = new List<IPlausibilityResult>();
            // Shared by all three steps: a name added here is not reported again, so a name used
            // by two spaces and one tool gets only Plausi_UniqueMonitoringSpaceName, not the
            // space-tool message as well.
            List<string> duplicatedNames = new List<string>();
            // The space check runs before the tool check and the cross check, so it claims a
            // shared name first; swapping these calls changes which error a repeated name
            // produces.
            this.CheckMonitoringSpaceNames(duplicatedNames, errors);
            this.CheckToolNames(duplicatedNames, errors);
            foreach (ISafetyMonitoringSpace space in this.evaluationParameters.SpaceData.MonitoringSpacesView)
            {
                // Walks the full tool list and filters it by ToolsView, while spaces come straight
                // from MonitoringSpacesView; names are compared with string equality, so names
                // that differ only in case count as distinct.
                foreach (ISafetyTool tool in this.evaluationParameters.ToolData.Tools)
                {
                    if (this.evaluationParameters.ToolData.ToolsView.Contains(tool) &&
                        space.NameValue.Value == tool.NameValue.Value)
                    {
                        if (!duplicatedNames.Contains(space.NameValue.Value))
                        {
                            duplicatedNames.Add(space.NameValue.Value);
                            errors.Add(
                                new PlausibilityResult(
                                    new PlausibilityErrorInfo(
                                        "Plausi_UniqueMonitoringSpaceNameTool",
                                        space.NameValue.Value,
                                        tool.NameValue.Value),
                                    PlausibilityType.Normal));
                        }
                    }
                }
            }

            return errors;
        }

        /// <summary>
        /// Compares each space in MonitoringSpacesView with every later one (j starts at i + 1), so
        /// each pair is looked at once; spaces left out of the view are skipped on both sides.
        /// </summary>
        private void CheckMonitoringSpaceNames(List<string> duplicatedNames, IList<IPlausibilityResult> errors)
        {
            for (int i = 0; i < this.evaluationParameters.SpaceData.MonitoringSpaces.Count; i++)
            {
                if (this.evaluationParameters.SpaceData.MonitoringSpacesView.Contains(
                    this.evaluationParameters.SpaceData.MonitoringSpaces[i]))
                {
                    for (int j = i + 1; j < this.evaluationParameters.SpaceData.MonitoringSpaces.Count; j++)
                    {
                        if (this.evaluationParameters.SpaceData.MonitoringSpacesView.Contains(
                            this.evaluationParameters.SpaceData.MonitoringSpaces[j]) &&
                            this.evaluationParameters.SpaceData.MonitoringSpaces[i].NameValue.Value ==
                            this.evaluationParameters.SpaceData.MonitoringSpaces[j].NameValue.Value)
                        {
                            var space = this.evaluationParameters.SpaceData.MonitoringSpaces[i];
                            // Example: three visible spaces named A match at (0,1), (0,2) and
                            // (1,2), but only the first match adds A and an error; the other two
                            // find A already listed.
                            if (!duplicatedNames.Contains(space.NameValue.Value))
                            {
                                duplicatedNames.Add(space.NameValue.Value);
                                errors.Add(
                                    new PlausibilityResult(
                                        new PlausibilityErrorInfo("Plausi_UniqueMonitoringSpaceName", space.NameValue.Value),
                                        PlausibilityType.Normal));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pairwise scan as the space check, applied to Tools filtered by ToolsView; with no
        /// tools or a single visible tool the inner loop finds nothing and no error is added.
        /// </summary>
        private void CheckToolNames(IList<string> duplicatedNames, IList<IPlausibilityResult> errors)
        {
            for (int i = 0; i < this.evaluationParameters.ToolData.Tools.Count; i++)
            {
                if (this.evaluationParameters.ToolData.ToolsView.Contains(this.evaluationParameters.ToolData.Tools[i]))
                {
                    for (int j = i + 1; j < this.evaluationParameters.ToolData.Tools.Count; j++)
                    {
                        if (this.evaluationParameters.ToolData.ToolsView.Contains(this.evaluationParameters.ToolData.Tools[j]) &&
                            this.evaluationParameters.ToolData.Tools[i].NameValue.Value ==
                            this.evaluationParameters.ToolData.Tools[j].NameValue.Value)
                        {
                            var tool = this.evaluationParameters.ToolData.Tools[i];
                            if (!duplicatedNames.Contains(tool.NameValue.Value))
                            {
                                duplicatedNames.Add(tool.NameValue.Value);
                                errors.Add(
                                    new PlausibilityResult(
                                        new PlausibilityErrorInfo("Plausi_UniqueToolName", tool.NameValue.Value),
                                        PlausibilityType.Normal));
                            }
                        }
                    }
                }
            }
        }
    }
}
