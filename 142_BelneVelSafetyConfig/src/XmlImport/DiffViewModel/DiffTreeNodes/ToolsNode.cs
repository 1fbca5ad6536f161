/*
 * Top-level "Tools" row. It groups entries by their tool number into ToolNode children, which are
 * added in ascending tool order.
 */
using System.Collections.Generic;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.SafetyConfig.XmlImport.DiffViewModel.DiffTreeNodes
{
	public class ToolsNode : DiffTreeParentNode
	{
		[ExcludeFromAutomaticTest]
		public ToolsNode(TreeNode parent, IList<KeyValuePair<string, ParseResult.ParseEntry>> allChildren, IIndexedResourceAccessor resource, IXmlImportParameterSet xmlImportParameterSet) :
			base(parent, resource.Strings["Tools"], allChildren, resource, xmlImportParameterSet)
		{
		}

		protected override void InitializeChildren()
		{
			var tools = new SortedList<int, IList<KeyValuePair<string, ParseResult.ParseEntry>>>();
			foreach (var child in AllChildren)
			{
				// Entries whose key lacks "Tool" create no row. DiffViewModelBase routes here only
				// keys that start with "Tool".
				if (child.Key.Contains("Tool"))
				{
					// The number is parsed before the "Name" test, and both branches add to the
					// same group. A tool's name entry therefore sits with its other entries.
					uint toolNumber = SafeGridParameters.ParsingTheIdHelper.GetOneBasedNumber(child.Key, XmlImportParameterSet.ToolParameter);
					if (child.Key.Contains("Name"))
					{
						if (!tools.ContainsKey((int)toolNumber))
						{
							tools.Add((int)toolNumber, new List<KeyValuePair<string, ParseResult.ParseEntry>>());
						}
						tools[(int)toolNumber].Add(child);
					}
					else
					{
						if (!tools.ContainsKey((int)toolNumber))
						{
							tools.Add((int)toolNumber, new List<KeyValuePair<string, ParseResult.ParseEntry>>());
						}
						tools[(int)toolNumber].Add(child);
					}
				}
			}

			foreach (var tool in tools)
			{
				Children.Add(new ToolNode(this, tool.Key, tool.Value, Resources, XmlImportParameterSet));
			}
		}
	}
}
