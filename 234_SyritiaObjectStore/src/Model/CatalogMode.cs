/*
 * Two catalog modes: versioning on or versioning off.
 */
namespace Syritia.ObjectStore.Model
{
	public enum CatalogMode
	{
		VersioningOn,
		VersioningOff,
	}
}
