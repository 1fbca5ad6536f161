/*
 * Holds one archive file's bytes in memory. Reads wrap the current byte array. Writes go to a
 * buffer that replaces the bytes and notifies the owning archive only when it is disposed. The
 * file can be copied to another archive file or to disk, and it counts itself in folder
 * statistics.
 */
using System.IO;
using Syritia.Archive;

namespace Syritia.Internal.Archive
{
	internal class ArchiveFile : ArchiveObject, IArchiveFile
	{
		internal ArchiveFile(ProjectArchive archive, ArchiveFolder parent, string name)
			: base(archive, parent, name)
		{
		}

		/// <summary>
		/// Starts empty, so a newly created file reads as zero bytes instead of null.
		/// </summary>
		internal byte[] Data { get; set; } = new byte[0];

		public Stream OpenRead()
		{
			// The stream wraps the current array without copying it and refuses writes. A later
			// write replaces Data with a new array, so a reader that is already open keeps seeing
			// the old contents.
			return new MemoryStream(this.Data, false);
		}

		public Stream OpenWrite()
		{
			// A read-only archive throws here, before any buffer is handed out.
			this.ArchiveImpl.CheckWritable();
			return new WriteBackStream(this);
		}

		public void Copy(IArchiveFile destination, bool overwrite)
		{
			// Without overwrite an existing target throws. With overwrite the target's contents
			// are replaced whole.
			if (destination.Exists && !overwrite)
			{
				throw new IOException("The file '" + destination.FullName + "' exists.");
			}

			destination.Create();
			using (var target = destination.OpenWrite())
			{
				// The bytes reach the destination only when this using block disposes its write
				// stream.
				target.Write(this.Data, 0, this.Data.Length);
			}
		}

		public void Copy(FileInfo file, bool readOnly, bool overwrite)
		{
			if (file.Exists && !overwrite)
			{
				throw new IOException("The file '" + file.FullName + "' exists.");
			}

			// Missing parent directories are created first, so a deep target path does not fail.
			file.Directory?.Create();
			File.WriteAllBytes(file.FullName, this.Data);
			if (readOnly)
			{
				file.Refresh();
				file.IsReadOnly = true;
			}
		}

		public FileInfo Copy(DirectoryInfo dir, bool readOnly, bool overwrite)
		{
			var file = new FileInfo(Path.Combine(dir.FullName, this.Name));
			this.Copy(file, readOnly, overwrite);
			return file;
		}

		/// <summary>
		/// A file counts as one file and no folders, and its size is its byte count.
		/// </summary>
		public override ArchiveStatistic Statistic()
		{
			return new ArchiveStatistic(1, 0, this.Data.Length);
		}

		/// <summary>
		/// A memory buffer that stores its contents back into the file when it is disposed. Nothing
		/// reaches the file, and no change is reported, until Dispose.
		/// </summary>
		private sealed class WriteBackStream : MemoryStream
		{
			private readonly ArchiveFile file;

			internal WriteBackStream(ArchiveFile file)
			{
				this.file = file;
			}

			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					// Assigning a fresh array also detaches any earlier OpenRead streams from the
					// new contents.
					this.file.Data = this.ToArray();
					this.file.ArchiveImpl.MarkChanged();
					// The archive is marked changed before the event is raised, so handlers
					// already see Changed as true.
					this.file.ArchiveImpl.OnFileChanged(this.file);
				}

				base.Dispose(disposing);
			}
		}
	}
}
