/*
 * Marker for read-only archive objects that adds no members to IArchiveObject.
 */
namespace Syritia.Archive
{
	public interface IReadOnlyArchiveObject : IArchiveObject
	{
	}
}
