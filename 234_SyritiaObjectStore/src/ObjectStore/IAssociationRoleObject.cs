/*
 * Declares an association role that knows its supplier and can remove itself.
 */
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.ObjectStore
{
	public interface IAssociationRoleObject
	{
		IDomainObject Supplier { get; }
		void Remove();
	}
}
