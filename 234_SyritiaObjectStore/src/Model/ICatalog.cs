using Syritia.Archive;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// A catalog of elements that can be instantiated into a project.
	/// </summary>
	public interface ICatalog : IRoot
	{
		string ContentType { get; }
		string ConnectionString { get; }
		IArchiveFolder CustomFileArchive { get; }
		/// <summary>Whether the catalog holds what was copied to the clipboard.</summary>
		bool IsClipboardObject { get; }
	}
}
