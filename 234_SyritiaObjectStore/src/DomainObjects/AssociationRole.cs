/*
 * Roles that an object can take at one end of an association.
 */
namespace Syritia.ObjectStore.DomainObjects
{
	public enum AssociationRole
	{
		Supplier,
		Master,
		Slave,
		Ancestor,
		Descendent,
		Parent,
		Child,
		Target,
	}
}
