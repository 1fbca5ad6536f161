using System.IO;

namespace Syritia.Archive
{
	/// <summary>
	/// A file or folder kept in an archive.
	/// </summary>
	public interface IArchiveObject
	{
		IArchive Archive { get; }
		IArchiveFolder Parent { get; }
		string Name { get; set; }
		string FolderName { get; }
		string FullName { get; }
		FileAttributes Attributes { get; set; }
		bool Exists { get; }
		void Create();
		void Remove();
		ArchiveStatistic Statistic();
	}
}
