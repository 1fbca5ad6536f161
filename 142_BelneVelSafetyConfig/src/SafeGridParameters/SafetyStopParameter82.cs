/*
 * Provides the safety stop enable id and a per-group, per-axis id. The two count properties return
 * null here and are virtual, so a subclass can supply real counts and a different id format.
 */
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.SafeGridParameters
{
    [ExcludeFromAutomaticTest]
    public class SafetyStopParameter82 : ISafetyStopParameter
    {
        public string EnabledId => "SafetyStop\\enabled";

        public virtual uint? StopAxisPerGroup => null;

        public virtual uint? StopGroupsCount => null;

        /// <summary>
        /// For example, group 1 and axis 3 give "SafetyStop\Axisgroup1_Axis3_MonitorSafetyStop".
        /// </summary>
        public virtual string GetAxisGroupAxisNumberId(uint axisGroup, uint axisNumber)
        {
            return string.Format("SafetyStop\\Axisgroup{0}_Axis{1}_MonitorSafetyStop", axisGroup, axisNumber);
        }
    }
}
