using System;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// Creates object stores and finds them again by their id.
	/// </summary>
	public interface IObjectStoreManager
	{
		System.Collections.Generic.IEnumerable<IObjectStore> Services { get; }
		IObjectStore Create();
		Guid GetId(IObjectStore objectStore);
		IObjectStore GetObjectStore(Guid id);
	}
}
