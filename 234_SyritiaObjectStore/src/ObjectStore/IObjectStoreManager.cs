using System;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// Creates object stores and finds them again by their id.
	/// </summary>
	public interface IObjectStoreManager
	{
		IServiceProvider Services { get; }
		IObjectStore Create();
		Guid GetId(IObjectStore objectStore);
		IObjectStore GetObjectStore(Guid id);
	}
}
