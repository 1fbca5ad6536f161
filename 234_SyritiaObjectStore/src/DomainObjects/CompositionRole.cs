/*
 * Roles that an object can take in a composition relation.
 */
namespace Syritia.ObjectStore.DomainObjects
{
	public enum CompositionRole
	{
		Composite,
		Component,
		Parent,
		Target,
	}
}
