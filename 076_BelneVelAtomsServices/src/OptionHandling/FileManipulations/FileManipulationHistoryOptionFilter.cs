/*
 * Keeps only the history records that belong to one option description, matching the identifier
 * exactly and the version on its first three parts.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
    using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;

    public class FileManipulationHistoryOptionFilter : IFilter<FileManipulationHistory>
    {
        private readonly IOptionDescription optionDescription;

        public FileManipulationHistoryOptionFilter(IOptionDescription optionDescription)
        {
            this.optionDescription = optionDescription;
        }

        public IEnumerable<FileManipulationHistory> Execute(IEnumerable<FileManipulationHistory> inputList)
        {
            // The identifier compare is ordinal and case-sensitive; the version compare parses
            // each record's stored text for every item as the result is enumerated.
            return inputList.Where(fm => string.Equals(fm.OptionIdentifier, this.optionDescription.Identifier) && Version3DigitsEquals(fm.OptionVersion, this.optionDescription.MinVersion));
        }

        private static bool Version3DigitsEquals(string leftVersionString, Version rightVersion)
        {
            var leftVersion = new Version(leftVersionString);
            return leftVersion.Major == rightVersion.Major && leftVersion.Minor == rightVersion.Minor && leftVersion.Build == rightVersion.Build;
        }
    }
}
