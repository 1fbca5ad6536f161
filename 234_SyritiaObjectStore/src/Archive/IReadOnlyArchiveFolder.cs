/*
 * Read-only archive folder that adds no members to the contracts it joins.
 */
namespace Syritia.Archive
{
	public interface IReadOnlyArchiveFolder : IReadOnlyArchiveObject, IArchiveFolder
	{
	}
}
