/*
 * Groups the cell configuration entries for the diff tree. Entries whose key contains "PolyNode"
 * are collected by their one-based polygon node number into one child parent node per number. All
 * other entries become direct data nodes, which are placed ahead of the polygon groups.
 */
using System.Collections.Generic;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.SafetyConfig.XmlImport.DiffViewModel.DiffTreeNodes
{
	public class CellSpacesNode : DiffTreeParentNode
	{
		public CellSpacesNode(TreeNode parent, IList<KeyValuePair<string, ParseResult.ParseEntry>> allChildren,
			IIndexedResourceAccessor resource, IXmlImportParameterSet xmlImportParameterSet) :
			base(parent, resource?.Strings["CellConfiguration"], allChildren, resource, xmlImportParameterSet)
		{
		}

		protected override void InitializeChildren()
		{
			// SortedList keeps the polygon groups in ascending number order, e.g. 1, 2, 10,
			// whatever order the entries arrive in.
			var polyNodes = new SortedList<int, List<KeyValuePair<string, ParseResult.ParseEntry>>>();

			foreach (var child in AllChildren)
			{
				if (child.Key.Contains("PolyNode"))
				{
					// The parsed number is cast from uint to int, and every entry with the same
					// number lands in the same group.
					uint polyNodeNumber = SafeGridParameters.ParsingTheIdHelper.GetOneBasedNumber(child.Key, XmlImportParameterSet.CellSpaceParameter);
					if (!polyNodes.ContainsKey((int)polyNodeNumber))
					{
						polyNodes.Add((int)polyNodeNumber, new List<KeyValuePair<string, ParseResult.ParseEntry>>());
					}

					polyNodes[(int) polyNodeNumber].Add(child);
				}
				else
				{
					Children.Add(new DiffTreeDataNode(this, child));
				}
			}

			foreach (var polyNodePair in polyNodes)
			{
				// The group title comes from the "PolygonNodeName" resource, formatted with the
				// polygon number.
				Children.Add(new DiffTreeParentNode(this, Resources.GetString(null, "PolygonNodeName", polyNodePair.Key), polyNodePair.Value, Resources, XmlImportParameterSet));
			}
		}
	}
}
