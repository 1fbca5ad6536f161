/*
 * Project root of the domain model that adds no members to IDomainRoot.
 */
namespace Syritia.ObjectStore.DomainObjects
{
	public interface IDomainProject : IDomainRoot
	{
	}
}
