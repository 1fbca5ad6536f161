/*
 * Filters file histories down to those written by one option. A history matches when its
 * identifier is equal and its version agrees with the option's minimum version in major, minor and
 * build.
 */
namespace BelneVel.AtomsServices.OptionHandling
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
    using BelneVel.CoreUtil.ExtensionMethods;

    /// <summary>
    /// Keeps the file histories written by the option: same identifier and the same first three version parts.
    /// </summary>
    public class FileHistoryOptionFilter : IFilter<FileHistory>
    {
        private readonly IOptionDescription optionDescription;

        public FileHistoryOptionFilter(IOptionDescription optionDescription)
        {
            this.optionDescription = optionDescription;
        }

        public IEnumerable<FileHistory> Execute(IEnumerable<FileHistory> inputList)
        {
            // Normalized once here rather than once for each history in the list.
            var optionVersion = this.optionDescription.MinVersion.NormalizeVersion();
            // The identifier compare is ordinal and case-sensitive. Filtering is lazy, and new
            // Version throws on a null or malformed OptionVersion while the result is being
            // enumerated.
            return inputList.Where(history => string.Equals(history.OptionIdentifier, this.optionDescription.Identifier)
                && Version3DigitsEquals(new Version(history.OptionVersion).NormalizeVersion(), optionVersion));
        }

        private static bool Version3DigitsEquals(Version left, Version right)
        {
            return left.Major == right.Major && left.Minor == right.Minor && left.Build == right.Build;
        }
    }
}
