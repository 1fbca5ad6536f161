using System;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// A folder of a solution root.
	/// </summary>
	public interface IFolder : IComposite
	{
		string DisplayName { get; set; }
		IFolder AddFolder();
		IFolder AddFolder(string name);
		IObject AddNew(Type type, string name);
	}
}
