/*
 * Read-only archive file that adds no members to the contracts it joins.
 */
namespace Syritia.Archive
{
	public interface IReadOnlyArchiveFile : IReadOnlyArchiveObject, IArchiveFile
	{
	}
}
