/*
 * Top-level "MonitoringSpaces" row. It groups entries by their range-monitoring number and creates
 * one WorkSpaceNode for each number, in ascending order.
 */
using System.Collections.Generic;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.SafetyConfig.XmlImport.DiffViewModel.DiffTreeNodes
{
	public class WorkSpacesNode : DiffTreeParentNode
	{
		public WorkSpacesNode(TreeNode parent, IList<KeyValuePair<string, ParseResult.ParseEntry>> allChildren, IIndexedResourceAccessor resource, IXmlImportParameterSet xmlImportParameterSet) :
			base(parent, resource?.Strings["MonitoringSpaces"], allChildren, resource, xmlImportParameterSet)
		{
		}

		protected override void InitializeChildren()
		{
			var monitoringSpaces = new SortedList<int, IList<KeyValuePair<string, ParseResult.ParseEntry>>>();
			foreach (var child in AllChildren)
			{
				// Filtered entries are skipped and never create or join a space.
				if (child.Value.EqualityType != EqualityType.Filtered)
				{
					uint monitoringSpaceNbr = SafeGridParameters.ParsingTheIdHelper.GetOneBasedNumber(child.Key, XmlImportParameterSet.RangeMonitoringParameter);
					if (!monitoringSpaces.ContainsKey((int)monitoringSpaceNbr))
					{
						monitoringSpaces.Add((int)monitoringSpaceNbr, new List<KeyValuePair<string, ParseResult.ParseEntry>>());
					}

					monitoringSpaces[(int)monitoringSpaceNbr].Add(child);
				}
			}
			
			foreach (var monitoringSpaceNode in monitoringSpaces)
			{
				// Each space is titled from the "MonitoringSpaceDefaultName" resource, formatted
				// with its number.
				var monitoringSpaceDefaultName = Resources.GetString(null, "MonitoringSpaceDefaultName", monitoringSpaceNode.Key);

				var monitoringChildNode = new WorkSpaceNode(this, monitoringSpaceDefaultName, monitoringSpaceNode.Value, Resources, XmlImportParameterSet);
				Children.Add(monitoringChildNode);
			}
		}
	}
}
