using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Atom
{
	/// <summary>
	/// A signal held by a device controller.
	/// </summary>
	public interface IIOSignal : IDomainObject
	{
	}
}
