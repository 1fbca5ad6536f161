namespace Syritia.ObjectStoreUI.StructureProvider
{
	/// <summary>
	/// Interface for structure provider that allows navigating upwards in the tree.
	/// </summary>
	/// <remarks>
	/// A class derived from this class is not thread safe and should not be invoked by more than one thread at any one time.
	/// </remarks>
	public interface INavigableStructureProvider : IStructureProvider
	{
		/// <summary>
		/// Gets the parent node of the node object.
		/// </summary>
		/// <param name="child">The node object of which the parent node should be got.</param>
		/// <param name="parent">Returns the parent node if it exists, otherwise null.</param>
		bool TryGetParent(object child, out object parent);

		/// <summary>
		/// Determines if the node object contains the specified child.
		/// </summary>
		/// <param name="parentNode">The node object that might contain the child object.</param>
		/// <param name="child">The child object that might be contained by the specified parent node.</param>
		/// <returns>True if parent node contains the child object, otherwise false.</returns>
		bool ContainsChild(object parentNode, object child);

		/// <summary>
		/// Gets the child node of the specified child object.
		/// </summary>
		/// <param name="child">The child object of which the matching node object should be got.</param>
		/// <returns>The child node of the specified child object.</returns>
		object GetChildNode(object child);
	}
}
