/*
 * Works out which Safe Grid parameter set an id belongs to and extracts the one-based number
 * inside it. GetRegExt chooses each set's number regex by interface checks. GetOneBasedNumber
 * throws when there is no match or the number is zero. GetTypeInformation splits the id at
 * backslashes and tests its first two segments against a fixed list of sets, keeping the first set
 * that matches each segment.
 */
using System;
using System.Text.RegularExpressions;
using BelneVel.CoreUtil.Attributes;


namespace BelneVel.SafetyConfig.SafeGridParameters
{
	[ExcludeFromAutomaticTest] // trivial + does not make much sense without testing the parameter sets
	public class ParsingTheIdHelper
	{
		/// <param name="parameterId">
		/// Id from ParameterData.
		/// </param>
		public static uint GetOneBasedNumber(string parameterId, object safeGridParameter)
		{
			// GetRegExt throws ArgumentNullException for a null set and
			// ArgumentOutOfRangeException for a set type it does not know.
			var match = GetRegExt(safeGridParameter).Match(parameterId);
			// This text is used only in the exception message when the regex does not match.
			var onBasedNumber = "unknown";
			if (match.Success)
			{
				onBasedNumber = match.Groups["Number"].Value;
				// Every regex here captures at most two digits, so parsing cannot overflow. "0" or
				// "00" gives 0, which is rejected; "03" gives 3.
				var idx = int.Parse(onBasedNumber);
				if (idx > 0)
				{
					return (uint)idx;
				}
			}
			throw new ArgumentException("Invalid number '" + onBasedNumber + "' for parameter id " + parameterId + ".");
		}

		/// <summary>
		/// Returns the NumberType a given Safe Grid Parameter Id belongs to.
		/// </summary>
		/// <param name="parameterId">Id from ParameterData.</param>
		public static NumberType GetTypeInformation(string parameterId)
		{
			if (parameterId == null) { throw new ArgumentNullException("parameterId"); }

			// Order matters, because the first set whose regex matches a segment wins, so each 8.3
			// tool set is tried before its older form. Resources are passed as null because only
			// the regexes are used.
			var safeGridParameterSets = new object[]
			{
				new CellSpaceParameter(null), // => Cell Space
				new AxisRangeParameter(null), // => RangeMonitoring..Axis
				new RangeMonitoringParameter(null), // RangeMonitoring..
				new ToolParameter83(null),
				new ToolParameter(null), // Tool..
				new ToolSphereParameter83(null), // Sphere..
				new ToolSphereParameter(null), // ToolSphere..
			};

			// An id without a backslash has a single segment, so child stays null.
			var idPath = parameterId.Split(Convert.ToChar("\\"));

			object parent = null;
			object child = null;

			// Iteration of some Safe Grid parameter sets to find out which one fits with the parameter id
			foreach (var safeGridParameterSet in safeGridParameterSets)
			{
				// Once set, parent is never replaced by a later set.
				if (parent == null)
				{
					if (GetOneBasedNumberForCheckOnly(idPath[0], safeGridParameterSet) != null)
					{
						parent = safeGridParameterSet;
					}
				}

				// Only the first two segments are examined. For "CellSpace\PolyNode3_X", the
				// second segment matches the cell space regex, which comes first, so child becomes
				// the CellSpaceParameter.
				if (idPath.Length > 1)
				{
					if (child == null)
					{
						if (GetOneBasedNumberForCheckOnly(idPath[1], safeGridParameterSet) != null)
						{
							child = safeGridParameterSet;
						}
					}
				}
			}

			return new NumberType(parent, child);
		}

		private static uint? GetOneBasedNumberForCheckOnly(string parameterId, object safeGridParameter)
		{
			var match = GetRegExt(safeGridParameter).Match(parameterId);
			if (match.Success)
			{
				// Parse as in GetOneBasedNumber, but a missing match or zero yields null instead
				// of throwing.
				var idx = int.Parse(match.Groups["Number"].Value);
				if (idx > 0)
				{
					return (uint)idx;
				}
			}
			return null;
		}

		private static Regex GetRegExt(object safeGridParameterSet)
		{
			if (safeGridParameterSet == null) { throw new ArgumentNullException("safeGridParameterSet"); }

			// The interface checks run in this order, so a set implementing several of these
			// interfaces gets the regex of the earliest one.
			var cellSpaceParameter = safeGridParameterSet as ICellSpaceParameter;
			if (cellSpaceParameter != null)
			{
				return cellSpaceParameter.PolyNodesRegex;
			}

			var axisRangeParameter = safeGridParameterSet as IAxisRangeParameter;
			if (axisRangeParameter != null)
			{
				return axisRangeParameter.AxesRegex;
			}

			var toolParameter = safeGridParameterSet as IToolParameter;
			if (toolParameter != null)
			{
				return toolParameter.ToolRegex;
			}

			var rangeMonitoringParameter = safeGridParameterSet as IRangeMonitoringParameter;
			if (rangeMonitoringParameter != null)
			{
				return rangeMonitoringParameter.RangeMonitoringsRegex;
			}

			var toolSphereParameter = safeGridParameterSet as IToolSphereParameter;
			if (toolSphereParameter != null)
			{
				return toolSphereParameter.SpheresRegex;
			}

			throw new ArgumentOutOfRangeException(safeGridParameterSet.GetType().ToString());
		}
	}
}
