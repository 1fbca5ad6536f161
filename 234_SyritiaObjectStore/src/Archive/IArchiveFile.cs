/*
 * File entry of an archive that is read and written through streams and copied to another archive
 * file or to disk.
 */
using System.IO;

namespace Syritia.Archive
{
	public interface IArchiveFile : IArchiveObject
	{
		Stream OpenRead();
		Stream OpenWrite();
		void Copy(IArchiveFile destination, bool overwrite);
		void Copy(FileInfo file, bool readOnly, bool overwrite);
		FileInfo Copy(DirectoryInfo dir, bool readOnly, bool overwrite);
	}
}
