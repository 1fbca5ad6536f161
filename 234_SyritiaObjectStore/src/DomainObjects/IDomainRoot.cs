using Syritia.Archive;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// The root of a project or catalog seen from the domain model.
	/// </summary>
	public interface IDomainRoot : IDomainObject
	{
		string ConnectionString { get; }
		IDomainObjectList<IDomainObject> Contents { get; }
		IArchiveFolder CustomFileArchive { get; }
	}
}
