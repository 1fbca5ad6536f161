/*
 * Builds and recognizes per-axis range monitoring ids of the form
 * "RangeMonitoring{space}\Axis{axis}_{suffix}". It also turns enablement values into localized
 * labels. Id builders are plain string.Format calls. The regexes are either shared statics or
 * built lazily per workspace, or per workspace and axis, and then cached in instance dictionaries,
 * so repeated calls on one instance return the same Regex object. Labels come from an optional
 * resource accessor; without it, the resource key or the raw value is returned.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ResourceAccess;


namespace BelneVel.SafetyConfig.SafeGridParameters
{
	[ExcludeFromAutomaticTest] // uses complicated Regex and only the resource accessor makes sense to test
	public class AxisRangeParameter : IAxisRangeParameter
	{
		/// <summary>
		/// Unanchored with a greedy leading .*, so it captures the digits after the last "Axis".
		/// For example, "Axis5_enabled" gives Number "5". ParsingTheIdHelper reads this through
		/// GetRegExt.
		/// </summary>
		private static readonly Regex axesRegex = new Regex(@".*Axis(?<Number>\d{1,2}).*$");
		/// <summary>
		/// Both groups are named Number, and in .NET they share one group whose Value is the last
		/// capture, the axis number. For example, "RangeMonitoring3\Axis7_enabled" gives "7".
		/// \\{1,2} accepts one or two backslashes as the separator.
		/// </summary>
		private static readonly Regex rangesAxesEnabledRegex = new Regex(@"^RangeMonitoring(?<Number>\d{1,2})\\{1,2}Axis(?<Number>\d{1,2})_enabled");
		private static readonly Regex rangesAxesRegex = new Regex(@"^RangeMonitoring(?<Number>\d{1,2})\\{1,2}Axis(?<Number>\d{1,2}).*");
		/// <summary>
		/// May be null. The label methods then return keys or values unchanged.
		/// </summary>
		protected readonly IIndexedResourceAccessor resources;
		private readonly IDictionary<uint, Regex> rangeAxesDict = new Dictionary<uint, Regex>();
		private readonly IDictionary<uint, Regex> rangeAxesEnabledDict = new Dictionary<uint, Regex>();
		/// <summary>
		/// Keyed by "workspace_axis", for example "2_5".
		/// </summary>
		private readonly IDictionary<string, Regex> rangeAxisDict = new Dictionary<string, Regex>();

        public AxisRangeParameter(IIndexedResourceAccessor resources = null)
		{
			this.resources = resources;
		}

		public Regex AxesRegex
		{
			get { return axesRegex; }
		}

		public uint RangeMonitoringAxesCountMax
		{
			get { return 8; }
		}

		public Regex RangesAxesEnabledRegex
		{
			get { return rangesAxesEnabledRegex; }
		}

		public Regex RangesAxesRegex
		{
			get { return rangesAxesRegex; }
		}


		/// <summary>
		/// Only the exact strings "1" and "0" are recognized. null, "true" or " 1" all give null.
		/// </summary>
		public bool? CheckAxisIsEnabled(string value)
		{
			switch (value)
			{
				case "1":
					return true;
					
				case "0":
					return false;
					
				default:
					return null;
			}
		}

		public string GetAxisEnabledId(uint spaceNumber, uint axisNumber)
		{
			return string.Format("RangeMonitoring{0}\\Axis{1}_enabled", spaceNumber, axisNumber);
		}

		public string GetAxisEnabledLabel()
		{
			return resources != null ? resources.Strings["WorkspaceMonitoringNAxisM_Enablement"] : "WorkspaceMonitoringNAxisM_Enablement";
		}

		public string GetAxisIsEnabledEnumLabel(string value)
		{
			// The value also comes back unchanged when it is neither "0" nor "1".
			if (resources == null) { return value; }
			var isEnabled = CheckAxisIsEnabled(value);
			if (isEnabled != null)
			{
				return isEnabled.Value ? resources.Strings["WorkspaceMonitoringNAxisM_Enabled"] : resources.Strings["WorkspaceMonitoringNAxisM_Disabled"];
			}
			return value;
		}

		public string GetAxisLowerBoundId(uint spaceNumber, uint axisNumber)
		{
			return string.Format("RangeMonitoring{0}\\Axis{1}_LowerBound", spaceNumber, axisNumber);
		}

		public string GetAxisLowerBoundLabel()
		{
			return resources != null ? resources.Strings["AxisLowerBound"] : "AxisLowerBound";
		}

		public string GetAxisLowerBoundLinearId(uint spaceNumber, uint axisNumber)
		{
			return string.Format("RangeMonitoring{0}\\Axis{1}_LowerBound_lin", spaceNumber, axisNumber);
		}

		public string GetAxisLowerBoundRotatoryId(uint spaceNumber, uint axisNumber)
		{
			return string.Format("RangeMonitoring{0}\\Axis{1}_LowerBound_rot", spaceNumber, axisNumber);
		}

		public string GetAxisNumberId(uint spaceNumber, uint axisNumber)
		{
			return string.Format("RangeMonitoring{0}\\Axis{1}_AxisNumber", spaceNumber, axisNumber);
		}

		public string GetAxisUpperBoundId(uint spaceNumber, uint axisNumber)
		{
			return string.Format("RangeMonitoring{0}\\Axis{1}_UpperBound", spaceNumber, axisNumber);
		}

		public string GetAxisUpperBoundLabel()
		{
			return resources != null ? resources.Strings["AxisUpperBound"] : "AxisUpperBound";
		}

		public string GetAxisUpperBoundLinearId(uint spaceNumber, uint axisNumber)
		{
			return string.Format("RangeMonitoring{0}\\Axis{1}_UpperBound_lin", spaceNumber, axisNumber);
		}

		public string GetAxisUpperBoundRotatoryId(uint spaceNumber, uint axisNumber)
		{
			return string.Format("RangeMonitoring{0}\\Axis{1}_UpperBound_rot", spaceNumber, axisNumber);
		}

		#region IAxisRangeParameter members

		/// <summary>
		/// Only the enabled, lower-bound and upper-bound ids are included. The _lin, _rot and
		/// AxisNumber variants are not.
		/// </summary>
		public IList<string> GetCompleteAxisIdsList(uint spaceNumber, uint axisNumber)
		{
			var list = new List<string>
			{
				GetAxisEnabledId(spaceNumber, axisNumber),
				GetAxisLowerBoundId(spaceNumber, axisNumber),
				GetAxisUpperBoundId(spaceNumber, axisNumber)
			};
			return list;
		}

		public Regex RangeNAxesEnabledRegex(uint workspaceNumber)
		{
			if (!rangeAxesEnabledDict.ContainsKey(workspaceNumber))
			{
				// For workspace 2, the pattern is
				// ^RangeMonitoring2\\{1,2}Axis(?<Number>\d{1,2})_enabled. The separator required
				// right after the number keeps workspace 1 from matching "RangeMonitoring12".
				rangeAxesEnabledDict.Add(workspaceNumber,
					new Regex(string.Format(@"^RangeMonitoring{0}{1}Axis{2}_enabled", workspaceNumber, @"\\{1,2}",
						@"(?<Number>\d{1,2})")));
			}
			return rangeAxesEnabledDict[workspaceNumber];
		}

		public Regex RangeNAxesRegex(uint spaceNumber)
		{
			if (!rangeAxesDict.ContainsKey(spaceNumber))
			{
				// Matches every axis id of the given space, whatever axis or suffix follows.
				rangeAxesDict.Add(spaceNumber, new Regex(string.Format(@"^RangeMonitoring{0}{1}Axis.*", spaceNumber, @"\\{1,2}")));
			}
			return rangeAxesDict[spaceNumber];
		}

		public Regex RangeNAxisMRegex(uint workspaceNumber, uint axisNumber)
		{
			var key = string.Format("{0}_{1}",
				workspaceNumber.ToString(CultureInfo.InvariantCulture),
				axisNumber);
			if (!rangeAxisDict.ContainsKey(key))
			{
				// For example, workspace 2 and axis 5 give ^RangeMonitoring2\\{1,2}Axis5. Nothing
				// is required after the axis digits.
				rangeAxisDict.Add(key,
					new Regex(string.Format(@"^RangeMonitoring{0}{1}Axis{2}", workspaceNumber, @"\\{1,2}", axisNumber)));
			}
			return rangeAxisDict[key];
		}

		#endregion
	}
}
