/*
 * Repository whose storage is an in-memory VirtualFileSystem. The factory overrides give the base
 * class that file system and a watcher fed by its events. The helper methods turn
 * repository-relative paths into absolute ones before creating or touching files.
 */
namespace BelneVel.WorkOnline.VirtualRepository
{
	using BelneVel.WorkOnline.Contracts;
	using BelneVel.WorkOnline.Repository;

	
	public class VirtualFileRepository : FileSystemRepository
	{
		public VirtualFileRepository(string rootPath)
			: base(rootPath, false)
		{
		}

		/// <summary>
		/// FileSystem is assigned before Initialize, so initialization works against the given
		/// in-memory instance; events are switched on only after it finishes.
		/// </summary>
		public VirtualFileRepository(string rootPath, VirtualFileSystem fileSystem, bool enableRaisingEvents = false, bool delayFileSystemEvents = false)
			: base(rootPath, delayFileSystemEvents)
		{
			this.FileSystem = fileSystem;

			using (TraceLogger.CreateBracket(string.Format("Initialize repository '{0}'", rootPath)))
			{
				this.Initialize(rootPath);
			}

			this.EnableRaisingEvents = enableRaisingEvents;
		}

		public IChecksumProvider ChecksumProvider { get; set; }

		protected VirtualFileSystem VirtualFileSystem
		{
			get
			{
				// Throws InvalidCastException if FileSystem holds another IFileSystemOperations
				// implementation.
				return (VirtualFileSystem)this.FileSystem;
			}
		}

		public IFile CreateFile(string path)
		{ 
			var absolutePath = this.ExpandToAbsolutePath(path);
			this.VirtualFileSystem.FileCreate(absolutePath);
			return this.GetFile(path);
		}

		public IFile CreateFile(string path, string content)
		{
			var absolutePath = this.ExpandToAbsolutePath(path);
			this.VirtualFileSystem.FileCreate(absolutePath, content);
			return this.GetFile(path);
		}

		public void ChangeFile(string path)
		{ 
			var absolutePath = this.ExpandToAbsolutePath(path);
			this.VirtualFileSystem.ModifyFile(absolutePath);
		}

		protected override IFileSystemOperations CreateFileSystem()
		{
			return new VirtualFileSystem();
		}

		protected override ICustomizedFileSystemWatcher CreateFileSystemWatcher()
		{
			return new VirtualFileSystemWatcher(this.RootPath, this.VirtualFileSystem);
		}

	}

}
