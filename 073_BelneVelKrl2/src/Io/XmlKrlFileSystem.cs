using System;
using System.IO;
using System.Xml.Linq;

using BelneVel.Krl2.Io.Base;

namespace BelneVel.Krl2.Io
{
	/// <summary>
	/// Represents a file system structure in a Xml element tree.
	/// </summary>
	public class XmlKrlFileSystem : KrlFileSystemBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlKrlFileSystem"/> class.
		/// </summary>
		public XmlKrlFileSystem() : this(new XElement("Krc"))
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlKrlFileSystem"/> class.
		/// </summary>
		/// <param name="rootNode">The root node of the XML tree.</param>
		public XmlKrlFileSystem(XElement rootNode) : this(Guid.NewGuid().ToString(), rootNode)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlKrlFileSystem"/> class.
		/// </summary>
		/// <param name="id">The id of the file system.</param>
		public XmlKrlFileSystem(string id) : this(id, new XElement("Krc"))
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlKrlFileSystem"/> class.
		/// </summary>
		/// <param name="id">The id of the file system.</param>
		/// <param name="rootNode">The root node of the XML tree.</param>
		public XmlKrlFileSystem(string id, XElement rootNode) : base(id)
		{
			// A null root is rejected before Root is built, because building the directory reads
			// the element's children.
			RootNode = rootNode ?? throw new ArgumentNullException(nameof(rootNode));
			// Building the root directory walks the whole element tree, loading every existing
			// subdirectory and file.
			Root = new XmlKrlDirectory(this, null, RootNode);
		}

		/// <summary>
		/// The root node of the XML document.
		/// </summary>
		public XElement RootNode { get; }

		public override IKrlDirectory Root { get; }

		protected override void DisposeInternal(bool disposing)
		{
			// There are no unmanaged resources right now.
		}

		protected override void DeleteDirectoryInternal(KrlDirectoryBase directory)
		{
			this.DeleteDirectory((XmlKrlDirectory)directory);
		}

		protected override KrlDirectoryBase CreateSubdirectoryInternal(KrlDirectoryBase parent, string name)
		{
			return this.CreateSubdirectory((XmlKrlDirectory)parent, name);
		}

		protected override KrlFileBase CreateFileInternal(KrlDirectoryBase parent, string name)
		{
			return this.CreateFile((XmlKrlDirectory)parent, name);
		}

		protected override void DeleteFileInternal(KrlFileBase file)
		{
			this.DeleteFile((XmlKrlFile)file);
		}

		protected override void MoveFileInternal(KrlFileBase file, KrlDirectoryBase destinationDir, string newName)
		{
			this.MoveFile((XmlKrlFile)file, (XmlKrlDirectory)destinationDir, newName);
		}

		private void DeleteDirectory(XmlKrlDirectory directory)
		{
			// It is not allowed to delete the root directory.
			if (directory.Parent == null)
			{
				// Only the root has no parent. Deleting it is ignored, and no event is raised.
				return;
			}

			directory.Element.RemoveDirectory();
			directory.Parent.DirectoriesDictionary.Remove(directory.Name);
			this.RaiseDirectoryDeleted(directory);
		}

		private XmlKrlDirectory CreateSubdirectory(XmlKrlDirectory parent, string name)
		{
			XElement subdirectoryElement = new XElement("Directory", new XAttribute("Name", name));
			parent.Element.AddDirectoryElement(subdirectoryElement);

			XmlKrlDirectory subdirectory = new XmlKrlDirectory(this, parent, subdirectoryElement);
			// Dictionary.Add throws if the parent already holds a directory with this name.
			parent.DirectoriesDictionary.Add(subdirectory.Name, subdirectory);

			this.RaiseDirectoryCreated(subdirectory);

			return subdirectory;
		}

		private XmlKrlFile CreateFile(XmlKrlDirectory parent, string name)
		{
			XElement fileElement = new XElement("File", new XAttribute("Name", name));
			parent.Element.AddFileElement(fileElement);

			XmlKrlFile file = new XmlKrlFile(this, parent, fileElement);
			// Dictionary.Add throws if the parent already holds a file with this name.
			parent.FilesDictionary.Add(file.Name, file);

			this.RaiseFileCreated(file);
			return file;
		}

		private void DeleteFile(XmlKrlFile file)
		{
			file.Element.RemoveFile();
			file.Parent.FilesDictionary.Remove(file.Name);

			this.RaiseFileDeleted(file);
		}

		private void MoveFile(XmlKrlFile file, XmlKrlDirectory destinationDir, string newName)
		{
			// Captured before Update changes the parent and name, so the moved event can report
			// the previous location.
			string oldPath = file.FullPath;

			// Move in tree.
			file.Parent.FilesDictionary.Remove(file.Name);
			// The entry was removed under the old name above, because after Update, file.Name
			// returns the new name.
			file.Update(destinationDir, newName);

			// Move in Xml document.
			XElement element = file.Element;
			element.SetFileName(newName);
			// The same element object is detached and re-attached, so its stored content goes with
			// the file.
			element.RemoveFile();
			destinationDir.Element.AddFileElement(element);

			// Keyed by the new name. Throws if the destination already has a file with that name.
			destinationDir.FilesDictionary.Add(file.Name, file);
			this.RaiseFileMoved(file, oldPath);
		}
	}
}
