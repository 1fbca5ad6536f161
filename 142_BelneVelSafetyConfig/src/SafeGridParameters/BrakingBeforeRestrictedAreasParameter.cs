/*
 * Supplies ids for the braking-before-restricted-areas parameters, whose strings use the
 * "BrakingBeforeDangerZones\" prefix. There is one global enabled id and per-axis ids; for
 * example, axis 2 gives "BrakingBeforeDangerZones\Axis2_rampStopGroup".
 */
namespace BelneVel.SafetyConfig.SafeGridParameters
{
	public class BrakingBeforeRestrictedAreasParameter : IBrakingBeforeRestrictedAreasParameter
	{
		#region IBrakingBeforeRestrictedAreasParameter Members

		public string EnabledId
		{
			get { return "BrakingBeforeDangerZones\\enabled"; }
		}

		public string GetAxisBrakeRampGradientId(uint axisNumber)
		{
			return string.Format("BrakingBeforeDangerZones\\Axis{0}_brakeRampGradient", axisNumber);
		}

		public string GetAxisRampStopGroupId(uint axisNumber)
		{
			return string.Format("BrakingBeforeDangerZones\\Axis{0}_rampStopGroup", axisNumber);
		}

		#endregion
	}
}
