using System;
using System.IO;
using System.Linq;
using Syritia.Archive;

namespace Syritia.Internal.Archive
{
	/// <summary>
	/// A folder or file of a <see cref="ProjectArchive"/>, held in memory until the archive is saved.
	/// </summary>
	internal abstract class ArchiveObject : IArchiveObject
	{
		private string name;

		protected ArchiveObject(ProjectArchive archive, ArchiveFolder parent, string name)
		{
			this.ArchiveImpl = archive ?? this as ProjectArchive;
			this.ParentFolder = parent;
			this.name = name;
		}

		public IArchive Archive => this.ArchiveImpl;

		public IArchiveFolder Parent => this.ParentFolder;

		public string Name
		{
			get { return this.name; }
			set
			{
				this.ArchiveImpl.CheckWritable();
				var oldName = this.name;
				this.name = value;
				this.ArchiveImpl.MarkChanged();
				if (oldName != value && this.Exists)
				{
					this.ArchiveImpl.OnRenamed(this, oldName);
				}
			}
		}

		public string FolderName => this.ParentFolder?.FullName ?? string.Empty;

		public string FullName => string.IsNullOrEmpty(this.FolderName) ? this.name ?? string.Empty : this.FolderName + "\\" + this.name;

		public FileAttributes Attributes { get; set; }

		public bool Exists => this.ParentFolder == null || this.ParentFolder.Contains(this);

		internal ProjectArchive ArchiveImpl { get; }

		internal ArchiveFolder ParentFolder { get; set; }

		public void Create()
		{
			this.ParentFolder?.Attach(this);
		}

		public void Remove()
		{
			this.ArchiveImpl.CheckWritable();
			this.ParentFolder?.Detach(this);
		}

		public abstract ArchiveStatistic Statistic();

		internal static string[] Split(string path)
		{
			return (path ?? string.Empty).Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// The names of <paramref name="path"/> from the archive's root: the first reaches up to the first '\\', as it is
		/// the folder of one domain object, named by its root path (076 <c>GetRootPath</c>: the names of the catalog folders
		/// above a catalog element, then its own, separated by '/'), so an archive path's first name is that object's folder.
		/// </summary>
		internal static string[] SplitFromRoot(string path)
		{
			var trimmed = (path ?? string.Empty).TrimStart('\\');
			var end = trimmed.IndexOf('\\');
			var first = (end < 0 ? trimmed : trimmed.Substring(0, end)).Trim('/');
			var rest = Split(end < 0 ? null : trimmed.Substring(end + 1));
			return first.Length == 0 ? rest : new[] { first }.Concat(rest).ToArray();
		}
	}
}
