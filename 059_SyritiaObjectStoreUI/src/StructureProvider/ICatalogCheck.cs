using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStoreUI.StructureProvider
{
	/// <summary>
	/// Interface for component that provide catalog for structure view tree.
	/// </summary>
	/// <remarks>
	/// A class derived from this class is not thread safe and should not be invoked by more than one thread at any one time.
	/// </remarks>
	public interface ICatalogCheck
	{
		/// <summary>
		/// Returns true if this instance can use the specified catalog for display in structure view tree.
		/// </summary>
		/// <param name="catalog">The catalog.</param>
		/// <returns><c>true</c> if this instance can use the specified catalog for display in structure view tree; false, otherwise.</returns>
		bool CanHandle(ICatalog catalog);
	}
}
