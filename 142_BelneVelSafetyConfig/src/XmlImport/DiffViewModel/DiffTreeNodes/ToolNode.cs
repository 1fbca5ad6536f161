/*
 * Row for one tool, titled "Tool n". Entries whose key contains "Sphere" are grouped by sphere
 * number into child rows titled "Sphere n". All other entries are listed as data nodes ahead of
 * the sphere rows.
 */
using System.Collections.Generic;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.SafetyConfig.XmlImport.DiffViewModel.DiffTreeNodes
{
	[ExcludeFromAutomaticTest]
	public class ToolNode : DiffTreeParentNode
	{
		/// <summary>
		/// The resource is used here without a null check, so a null resource fails while the title
		/// is built, before the base constructor's argument checks run.
		/// </summary>
		public ToolNode(TreeNode parent, int toolNumber, IList<KeyValuePair<string, ParseResult.ParseEntry>> allChildren, IIndexedResourceAccessor resource, IXmlImportParameterSet xmlImportParameterSet) :
			base(parent, $"{resource.Strings["Tool"]} {toolNumber}", allChildren, resource, xmlImportParameterSet)
		{
		}

		protected override void InitializeChildren()
		{
			// Sorted by sphere number, so the sphere rows appear in ascending order.
			var spheres = new SortedList<int, IList<KeyValuePair<string, ParseResult.ParseEntry>>>();
			foreach (var child in AllChildren)
			{
				if (child.Key.Contains("Sphere"))
				{
					uint sphereNumber = SafeGridParameters.ParsingTheIdHelper.GetOneBasedNumber(child.Key, XmlImportParameterSet.ToolSphereParameter);
					if (!spheres.ContainsKey((int)sphereNumber))
					{
						spheres.Add((int)sphereNumber, new List<KeyValuePair<string, ParseResult.ParseEntry>>());
					}

					spheres[(int)sphereNumber].Add(child);
				}
				else
				{
					Children.Add(new DiffTreeDataNode(this, child));
				}
			}

			foreach (var sphere in spheres)
			{
				Children.Add(new DiffTreeParentNode(this, $"{Resources.Strings["Sphere"]} {sphere.Key}", sphere.Value, Resources, XmlImportParameterSet));
			}
		}
	}
}
