/*
 * Supplies the fixed parameter id strings for adjustment monitoring, all under the
 * "AdjustmentMonitoring\" prefix. Per-axis ids are built by inserting the axis number. Two members
 * expose raw codes used for the MasteringType parameter.
 */
namespace BelneVel.SafetyConfig.SafeGridParameters
{
	public class AdjustmentMonitoringParameter : IAdjustmentMonitoringParameter
	{
		#region IAdjustmentMonitoringParameter Members

		public string MasteringType
		{
			get { return "AdjustmentMonitoring\\MasteringType"; }
		}

		public string ReferenceCartesianPositionXId
		{
			get { return "AdjustmentMonitoring\\ReferenceCartesianPositionX"; }
		}

		public string ReferenceCartesianPositionYId
		{
			get { return "AdjustmentMonitoring\\ReferenceCartesianPositionY"; }
		}

		public string ReferenceCartesianPositionZId
		{
			get { return "AdjustmentMonitoring\\ReferenceCartesianPositionZ"; }
		}


		public string GetAxisReferenceLinearId(uint axisNumber)
		{
			// For example, axis 3 gives
			// "AdjustmentMonitoring\Axis3_ReferenceAdjustmentPosition_lin". The number is not
			// checked, so 0 gives "Axis0".
			return string.Format("AdjustmentMonitoring\\Axis{0}_ReferenceAdjustmentPosition_lin", axisNumber);
		}

		public string GetAxisReferencePositionGroupId(uint axisNumber)
		{
			return string.Format("AdjustmentMonitoring\\Axis{0}_ReferencePositionGroupNumber", axisNumber);
		}

		public string GetAxisReferenceRotatoryId(uint axisNumber)
		{
			return string.Format("AdjustmentMonitoring\\Axis{0}_ReferenceAdjustmentPosition_rot", axisNumber);
		}

		public uint MasteringTypeExternalConfirmation
		{
			// These codes are returned as-is: 1 for this member and 0 for
			// MasteringTypeReferenceSwitch.
			get { return 1; }
		}

		public uint MasteringTypeReferenceSwitch
		{
			get { return 0; }
		}

		#endregion
	}
}
