/*
 * Overrides the base class with fixed counts of 8 axes per group and 6 groups. The per-axis id
 * changes to the "Axisgroup{g}_AxisNumber{a}" form, so group 1 and axis 3 give
 * "SafetyStop\Axisgroup1_AxisNumber3".
 */
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.SafeGridParameters
{
    [ExcludeFromAutomaticTest]
    public class SafetyStopParameter83 : SafetyStopParameter82
    {
        public override uint? StopAxisPerGroup => 8;

        public override uint? StopGroupsCount => 6;

        public override string GetAxisGroupAxisNumberId(uint axisGroup, uint axisNumber)
        {
            return string.Format("SafetyStop\\Axisgroup{0}_AxisNumber{1}", axisGroup, axisNumber);
        }
    }
}
