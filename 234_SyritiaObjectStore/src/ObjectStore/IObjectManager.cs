using System;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// Creates objects and finds them by id or path.
	/// </summary>
	public interface IObjectManager
	{
		IObject CreateObject(Type type);
		IObject CreateObject(Type type, string name);
		IObject CreateObject(Type type, IRoot root);
		IObject CreateObject(Type type, IRoot root, string name);
		IObject GetObject(long id);
		IObject GetObject(string[] path);
		IObject GetObject(string path);
	}
}
