/*
 * Read-only archive that adds no members to the read-only folder and archive contracts it joins.
 */
namespace Syritia.Archive
{
	public interface IReadOnlyArchive : IReadOnlyArchiveFolder, IArchive
	{
	}
}
