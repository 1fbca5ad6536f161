/*
 * Top-level row titled by the "GlobalParameters" resource string. It lists each of its entries as
 * a flat data node.
 */
using System.Collections.Generic;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.SafetyConfig.XmlImport.DiffViewModel.DiffTreeNodes
{
	internal class GlobalParametersNode : DiffTreeParentNode
	{
		/// <summary>
		/// With a null resource, displayName becomes null, so the base constructor throws for
		/// "displayName" before it checks "resource".
		/// </summary>
		internal GlobalParametersNode(TreeNode parent, IList<KeyValuePair<string, ParseResult.ParseEntry>> allChildren,
			IIndexedResourceAccessor resource, IXmlImportParameterSet xmlImportParameterSet) :
			base(parent, resource?.Strings["GlobalParameters"], allChildren, resource, xmlImportParameterSet)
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
