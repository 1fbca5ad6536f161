/*
 * Supplies parameter id strings for adjustment monitoring. It has fixed ids for the mastering type
 * and for the X, Y and Z reference position, and builds per-axis ids from an axis number.
 */
namespace BelneVel.SafetyConfig.SafeGridParameters
{
    /// <summary>
    /// Parameter ids of the adjustment monitoring.
    /// </summary>
    public interface IAdjustmentMonitoringParameter
    {
        string MasteringType { get; }

        string ReferenceCartesianPositionXId { get; }

        string ReferenceCartesianPositionYId { get; }

        string ReferenceCartesianPositionZId { get; }

        string GetAxisReferenceLinearId(uint axisNumber);

        string GetAxisReferencePositionGroupId(uint axisNumber);

        string GetAxisReferenceRotatoryId(uint axisNumber);
    }
}
