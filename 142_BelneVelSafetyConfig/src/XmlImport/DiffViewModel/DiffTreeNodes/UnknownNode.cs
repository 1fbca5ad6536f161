/*
 * Fallback top-level row, titled with the literal "Unknown" rather than a resource string. It
 * lists each of its entries as a flat data node.
 */
using System.Collections.Generic;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.SafetyConfig.XmlImport.DiffViewModel.DiffTreeNodes
{
	public class UnknownNode : DiffTreeParentNode
	{
		public UnknownNode(TreeNode parent, IList<KeyValuePair<string, ParseResult.ParseEntry>> allChildren, IIndexedResourceAccessor resources, IXmlImportParameterSet xmlImportParameterSet) :
			base(parent, "Unknown", allChildren, resources, xmlImportParameterSet)
		{
		}

		protected override void InitializeChildren()
		{
			foreach (var child in AllChildren)
			{
				Children.Add(new DiffTreeDataNode(this, child));
			}
		}
	}
}
