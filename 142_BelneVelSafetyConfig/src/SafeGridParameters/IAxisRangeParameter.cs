/*
 * Supplies the parameter ids, labels and regular expressions for axis range monitoring. Ids are
 * built from a space number and an axis number. The regexes match the ids of all ranges, of one
 * range, or of one axis in one range.
 */
namespace BelneVel.SafetyConfig.SafeGridParameters
{
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Parameter ids of the axis range monitoring.
    /// </summary>
    public interface IAxisRangeParameter
    {
        Regex AxesRegex { get; }

        /// <summary>
        /// Upper limit on the number of axes a range can monitor.
        /// </summary>
        uint RangeMonitoringAxesCountMax { get; }

        Regex RangesAxesEnabledRegex { get; }

        Regex RangesAxesRegex { get; }

        /// <summary>
        /// Returns bool?, so a value can be reported as enabled, as disabled, or as neither.
        /// </summary>
        bool? CheckAxisIsEnabled(string value);

        string GetAxisEnabledId(uint spaceNumber, uint axisNumber);

        string GetAxisEnabledLabel();

        string GetAxisIsEnabledEnumLabel(string value);

        string GetAxisLowerBoundId(uint spaceNumber, uint axisNumber);

        string GetAxisLowerBoundLabel();

        /// <summary>
        /// Linear and rotatory variants exist alongside the plain bound ids, so callers pick the
        /// one that fits the axis type.
        /// </summary>
        string GetAxisLowerBoundLinearId(uint spaceNumber, uint axisNumber);

        string GetAxisLowerBoundRotatoryId(uint spaceNumber, uint axisNumber);

        string GetAxisNumberId(uint spaceNumber, uint axisNumber);

        string GetAxisUpperBoundId(uint spaceNumber, uint axisNumber);

        string GetAxisUpperBoundLabel();

        string GetAxisUpperBoundLinearId(uint spaceNumber, uint axisNumber);

        string GetAxisUpperBoundRotatoryId(uint spaceNumber, uint axisNumber);

        /// <summary>
        /// Returns all ids for one axis of one space as a single list.
        /// </summary>
        IList<string> GetCompleteAxisIdsList(uint spaceNumber, uint axisNumber);

        Regex RangeNAxesEnabledRegex(uint workspaceNumber);

        Regex RangeNAxesRegex(uint spaceNumber);

        Regex RangeNAxisMRegex(uint workspaceNumber, uint axisNumber);
    }
}
