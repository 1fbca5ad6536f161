/*
 * Row for one monitoring space, whose title comes from WorkSpacesNode. Entries matching the
 * axis-range regex are grouped by axis number into one child row per axis. Entries matching the
 * range-monitoring frame or range regex go into a single "CartesianProperties" row. All remaining
 * entries become data nodes. Children end up ordered as data nodes, then axes in ascending order,
 * then the Cartesian row.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ResourceAccess;


namespace BelneVel.SafetyConfig.XmlImport.DiffViewModel.DiffTreeNodes
{
	public class WorkSpaceNode : DiffTreeParentNode
	{
		public WorkSpaceNode(TreeNode parent, string displayName, IList<KeyValuePair<string, ParseResult.ParseEntry>> allChildren, IIndexedResourceAccessor resource, IXmlImportParameterSet xmlImportParameterSet) :
			base(parent, displayName, allChildren, resource, xmlImportParameterSet)
		{
		}

		protected override void InitializeChildren()
		{
			var axes = new SortedList<int, IList<KeyValuePair<string, ParseResult.ParseEntry>>>();
			var cartesianEntries = new List<KeyValuePair<string, ParseResult.ParseEntry>>();
			
			foreach (var child in AllChildren)
			{
				// The axis test runs first, so a key that matches both regexes is placed in an
				// axis group.
				if (XmlImportParameterSet.AxisRangeParameter.RangesAxesRegex.IsMatch(child.Key))
				{
					uint axisRangeNumber = SafeGridParameters.ParsingTheIdHelper.GetOneBasedNumber(child.Key, XmlImportParameterSet.AxisRangeParameter);
					if (!axes.ContainsKey((int)axisRangeNumber))
					{
						axes.Add((int)axisRangeNumber, new List<KeyValuePair<string, ParseResult.ParseEntry>>());
					}

					axes[(int)axisRangeNumber].Add(child);
				}
				else if (XmlImportParameterSet.RangeMonitoringParameter.RangeMonitoringFrameOrRangeRegex.IsMatch(child.Key))
				{
					cartesianEntries.Add(child);
				}
				else 
				{
					Children.Add(new DiffTreeDataNode(this, child));
				}
			}

			foreach (var axis in axes)
			{
				// The axis row title comes from the "AxisDefaultName" resource, formatted with the
				// axis number.
				var axisDefaultName = Resources.GetString(null, "AxisDefaultName", axis.Key);
				var axisFrameNode = new DiffTreeParentNode(this, axisDefaultName, axis.Value, Resources, XmlImportParameterSet);
				Children.Add(axisFrameNode);
			}

			// No Cartesian row is added when no entry matched the frame or range pattern.
			if (!cartesianEntries.Any())
			{
				return;
			}
			
			var cartesianNode = new DiffTreeParentNode(this, Resources.GetString(null, "CartesianProperties"), cartesianEntries,
				Resources, XmlImportParameterSet);

			Children.Add(cartesianNode);
		}
	}
}
