/*
 * Knows the machine data (MADA) parameter ids in the 8.2 layout. It provides fixed transformation
 * ids, per-axis ids built from the axis number, and case-insensitive, unanchored regexes that
 * classify an id. Helpers map an id to a resource key by putting "N" in place of its numbers, and
 * parsers extract those numbers. Each parser first checks the matching Is… method and returns -1
 * when the id does not fit. Virtual ids let MadaParameter83 swap names while keeping the regexes
 * and parsing.
 */
using System.Text.RegularExpressions;
using BelneVel.CoreUtil.Attributes;


namespace BelneVel.SafetyConfig.SafeGridParameters
{
	[ExcludeFromAutomaticTest] // trivial + only Regex is changing
	public class MadaParameter82 : IMadaParameter
	{
		#region MADA regex

		/// <summary>
		/// Matches "MADA\Axis", one or two digits and an underscore anywhere in the id. IsAxisData
		/// and GetAxisResourceIdentifier both rely on it.
		/// </summary>
		private static readonly Regex RegexAxis =
			new Regex(@"MADA\\Axis\d{1,2}_", RegexOptions.IgnoreCase);

		private static readonly Regex RegexAxisDrive =
			new Regex(@"MADA\\Axis\d{1,2}_Drive_Guid0", RegexOptions.IgnoreCase);

		private static readonly Regex RegexAxisDriveSensorChannel =
			new Regex(@"MADA\\Axis\d{1,2}_(?:Drive|Sensor)_Channel", RegexOptions.IgnoreCase);

		private static readonly Regex RegexAxisDriveSensorGuid =
			new Regex(@"MADA\\Axis\d{1,2}_(?:Drive|Sensor)_Guid\d{1}", RegexOptions.IgnoreCase);

		private static readonly Regex RegexAxisRatMot =
			new Regex(@"MADA\\Axis\d{1,2}_RatMot.*", RegexOptions.IgnoreCase);

		private static readonly Regex RegexAxisSensor =
			new Regex(@"MADA\\Axis\d{1,2}_Sensor_Guid0", RegexOptions.IgnoreCase);

		private static readonly Regex RegexAxisVel =
			new Regex(@"MADA\\Axis\d{1,2}_VelAxis.*", RegexOptions.IgnoreCase);

		/// <summary>
		/// Each coupling number is a single digit, as in "MADA\CoupComp1_to2_X". The parser below
		/// depends on that width.
		/// </summary>
		private static readonly Regex RegexCoupling =
			new Regex(@"MADA\\CoupComp\d{1}_to\d{1}_", RegexOptions.IgnoreCase);

		private static readonly Regex RegexDhParameter =
			new Regex(@"MADA\\Trafo_DHParameters\d{1}_", RegexOptions.IgnoreCase);

		#endregion

		#region IMadaParameter Members

		public virtual string TrafoDefA4FixId
		{
			get { return "MADA\\DefA4Fix"; }
		}

		public virtual string TrafoDefA5LinkId
		{
			get { return "MADA\\DefA5Link"; }
		}

		public virtual string TrafoETAx1Id
		{
			get { return "MADA\\ET_ETAx1"; }
		}

		public virtual string TrafoETAx2Id
		{
			get { return "MADA\\ET_ETAx2"; }
		}

		public virtual string TrafoETAx3Id
		{
			get { return "MADA\\ET_ETAx3"; }
		}

		public virtual string TrafoExAxNumId
		{
			get { return "MADA\\ExAxNum"; }
		}

		public virtual string TrafoExKinId
		{
			get { return "MADA\\ExKin"; }
		}

		public string GetAxisResourceIdentifier(string id)
		{
			// Only the first match is replaced. For example, "MADA\Axis12_VelAxisMax" becomes
			// "Mada_AxisN_VelAxisMax". Ids without a match come back unchanged.
			return RegexAxis.Replace(id, "Mada_AxisN_", 1);
		}

		public string GetCouplingResourceIdentifier(string id)
		{
			// For example, "MADA\CoupComp1_to2_X" becomes "MADA_CoupCompN_toN_X".
			return RegexCoupling.Replace(id, "MADA_CoupCompN_toN_", 1);
		}

		public string GetDefaultMadaResourceIdentifier(string id)
		{
			// Every backslash becomes an underscore; for example, "MADA\DefA4Fix" becomes
			// "MADA_DefA4Fix".
			return id.Replace('\\', '_');
		}

		public string GetDhParameterResourceIdentifier(string id)
		{
			// For example, "MADA\Trafo_DHParameters3_a" becomes "MADA_Trafo_DHParametersN_a".
			return RegexDhParameter.Replace(id, "MADA_Trafo_DHParametersN_", 1);
		}

		public virtual string GetMadaAxisCouplingParamId(uint axisNumber)
		{
			return string.Format("MADA\\Axis{0}_Coupling", axisNumber);
		}

		public virtual string GetMadaAxisDriveIdParamId(uint axisNumber)
		{
			return string.Format("MADA\\Axis{0}_AxisId", axisNumber);
		}

		public virtual string GetMadaAxisDriveInfoParamId(uint axisNumber)
		{
			return string.Format("MADA\\Axis{0}_Drive_Info", axisNumber);
		}

		public virtual string GetMadaAxisIndexParamId(uint axisNumber)
		{
			return string.Format("MADA\\Axis{0}_Index", axisNumber);
		}

		public virtual string GetMadaAxisSensorInfoParamId(uint axisNumber)
		{
			return string.Format("MADA\\Axis{0}_Sensor_Info", axisNumber);
		}

		public virtual string GetMadaAxisTypeParamId(uint axisNumber)
		{
			return string.Format("MADA\\Axis{0}_AxisType", axisNumber);
		}

		public int GetNumberFromAxisMachineDataId(string id)
		{
			if (!IsAxisData(id))
			{
				return -1;
			}

			// Index 9 is just past "MADA\Axis", so the id is expected to start with that text. For
			// "MADA\Axis12_Index", the first underscore is at 11, so Substring(9, 2) gives "12".
			return int.Parse(id.Substring(9, id.IndexOf('_') - 9));
		}

		public int GetNumberFromDhParameterId(string id)
		{
			if (!IsDhParameter(id))
			{
				return -1;
			}

			// Reads the single character before the last underscore. For
			// "MADA\Trafo_DHParameters3_a" this is 3, so the text after the number must not
			// contain another underscore.
			return int.Parse(id.Substring(id.LastIndexOf('_') - 1, 1));
		}

		public void GetNumbersFromCouplingId(string id, out int number1, out int number2)
		{
			if (!IsCoupling(id))
			{
				number1 = number2 = -1;
				return;
			}

			// The first underscore follows the first number. In "MADA\CoupComp1_to2_X", one
			// position back is '1', and three positions forward skips "_to" to reach '2'.
			var indexOfUnderscore = id.IndexOf('_');
			number1 = int.Parse(id.Substring(indexOfUnderscore - 1, 1));
			number2 = int.Parse(id.Substring(indexOfUnderscore + 3, 1));
		}

		public bool IsAxisData(string id)
		{
			return RegexAxis.IsMatch(id);
		}

		public bool IsAxisDriveData(string id)
		{
			return RegexAxisDrive.IsMatch(id);
		}

		public bool IsAxisDriveOrSensorChannel(string id)
		{
			return RegexAxisDriveSensorChannel.IsMatch(id);
		}

		public bool IsAxisDriveOrSensorGuid(string id)
		{
			return RegexAxisDriveSensorGuid.IsMatch(id);
		}

		public bool IsAxisRatMot(string id)
		{
			return RegexAxisRatMot.IsMatch(id);
		}

		public bool IsAxisSensorData(string id)
		{
			return RegexAxisSensor.IsMatch(id);
		}

		public bool IsAxisVel(string id)
		{
			return RegexAxisVel.IsMatch(id);
		}

		public bool IsCoupling(string id)
		{
			return RegexCoupling.IsMatch(id);
		}

		public bool IsDhParameter(string id)
		{
			return RegexDhParameter.IsMatch(id);
		}

		#endregion
	}
}
