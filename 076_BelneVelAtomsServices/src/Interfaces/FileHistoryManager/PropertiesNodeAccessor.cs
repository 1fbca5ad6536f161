using System;
using BelneVel.Atoms;

namespace BelneVel.AtomsServices.Interfaces.FileHistoryManager
{
	/// <summary>
	/// Methods to read/write property nodes.
	/// </summary>
	public static class PropertiesNodeAccessor
	{
		/// <summary>
		/// Gets the property node with the passed name, searching from the passed root node.
		/// If the node doesn't exist, a null is returned.
		/// </summary>
		/// <param name="rootNode">root node from where to start search</param>
		/// <param name="nodeName">name of node to search</param>
		/// <returns>child node or null, if it doesn't exist</returns>
		public static IPropertiesNode GetNode(IPropertiesNode rootNode, string nodeName)
		{
			// Only direct children of the root node are searched, not deeper descendants.
			if (rootNode.Nodes.Contains(nodeName))
			{
				// The child is indexed by name only after Contains has confirmed it, so a missing
				// name yields null instead of a lookup failure.
				return rootNode.Nodes[nodeName];
			}
			return null;
		}

		/// <summary>
		/// Gets or creates the property node with the passed name, searching from the passed root node.
		/// </summary>
		/// <param name="node">root node from where to start search</param>
		/// <param name="nodeName">name of node to search</param>
		/// <returns>node with passed name</returns>
		public static IPropertiesNode GetNodeWithCreation(IPropertiesNode node, string nodeName)
		{
			// The node is created only when it is missing, so repeated calls with the same name
			// return the same node.
			if (!node.Nodes.Contains(nodeName))
			{
				return CreateNewNode(node, nodeName);
			}
			return node.Nodes[nodeName];
		}

		/// <summary>
		/// Creates a new properties node with the passed name as child of the passed root node.
		/// </summary>
		/// <param name="rootNode">parent node</param>
		/// <param name="nodeName">name of the node</param>
		/// <returns>created node</returns>
		private static IPropertiesNode CreateNewNode(IPropertiesNode rootNode, string nodeName)
		{
			return rootNode.CreateNode(nodeName);
		}
	}
}
