/*
 * Wraps one file on disk for the directory tree, creating an empty file if the path does not exist
 * and caching both its absolute disk path and its path within the tree. Renaming moves the file on
 * disk. The owning directory calls Refresh and RefreshPathInKop when its own location changes,
 * because both paths are stored rather than computed.
 */
using System.IO;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.CoreUtil.IO;

namespace BelneVel.Common.OptionPackage
{
	public sealed class OptionPackageFile : IOptionPackageFile
	{
		private readonly OptionPackageDirectory parent;

		private string name;

		public OptionPackageFile(string absolutePathOnDisk, OptionPackageDirectory parent)
		{
			this.parent = parent;
			PathOnDisk = absolutePathOnDisk;
			if (!File.Exists(PathOnDisk))
			{
				using (File.Create(PathOnDisk))
				{
				}
			}

			name = Path.GetFileName(PathOnDisk);

			RefreshPathInKop();
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				if (name == value)
				{
					return;
				}

				var newFilePath = Path.Combine(DirectoryExtended.GetDirectoryName(PathOnDisk), value);

				// If the move throws, the name and path keep their old values.
				File.Move(PathOnDisk, newFilePath);
				name = value;
				PathOnDisk = newFilePath;

				RefreshPathInKop();
			}
		}

		public IOptionPackageDirectory Parent
		{
			get
			{
				return parent;
			}
		}

		public string PathInKop { get; private set; }

		public string PathOnDisk { get; private set; }

		/// <summary>
		/// Reads and writes the file's read-only attribute on disk each time, so it reflects
		/// changes made outside the tree.
		/// </summary>
		public bool WriteProtected
		{
			get
			{
				var fileInfo = new FileInfo(PathOnDisk);
				return fileInfo.IsReadOnly;
			}
			set
			{
				var fileInfo = new FileInfo(PathOnDisk);
				if (fileInfo.IsReadOnly != value)
				{
					fileInfo.IsReadOnly = value;
				}
			}
		}

		/// <summary>
		/// If the deletion throws, the entry stays in the parent's list.
		/// </summary>
		public void Delete()
		{
			FileExtended.DeleteIfExisting(this.PathOnDisk);

			if (Parent != null)
			{
				Parent.Files.Remove(this);
			}
		}

		/// <summary>
		/// Updates only the disk path; RefreshPathInKop must be called separately for the tree
		/// path.
		/// </summary>
		public void Refresh(string absoluteParentPath)
		{
			this.PathOnDisk = Path.Combine(absoluteParentPath, this.Name);
		}

		public override string ToString()
		{
			return "{OptionPackageFile} " + this.Name;
		}

		public void RefreshPathInKop()
		{
			PathInKop = Parent == null ? Name : Path.Combine(Parent.PathInKop, Name);
		}
	}
}
