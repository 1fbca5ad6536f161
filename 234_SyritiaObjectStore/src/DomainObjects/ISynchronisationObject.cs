/*
 * Domain object type that adds no members to IDomainObject.
 */
namespace Syritia.ObjectStore.DomainObjects
{
	public interface ISynchronisationObject : IDomainObject
	{
	}
}
