using System.Xml.Linq;
using BelneVel.Krl2.Io.Base;

namespace BelneVel.Krl2.Io
{
	/// <summary>
	/// A directory in a <see cref="XmlKrlFileSystem"/>.
	/// </summary>
	internal class XmlKrlDirectory : KrlDirectoryBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="XmlKrlDirectory"/> class.
		/// </summary>
		/// <param name="fileSystem">The file system the directory is part of.</param>
		/// <param name="parent">The parent directory.</param>
		/// <param name="element">The directory's element.</param>
		public XmlKrlDirectory(KrlFileSystemBase fileSystem, KrlDirectoryBase parent, XElement element)
			: base(fileSystem, parent, parent == null ? "KRC:" : element.GetName())
		{
			// Set before the children are built, since each child receives this instance as its
			// parent.
			Element = element;
			// Recursion builds the whole subtree. Duplicate names among sibling elements make Add
			// throw.
			foreach (var subdirectoryElement in element.GetDirectoryElements())
			{
				XmlKrlDirectory subDir = new XmlKrlDirectory(fileSystem, this, subdirectoryElement);
				DirectoriesDictionary.Add(subDir.Name, subDir);
			}

			foreach (var fileElement in element.GetFileElements())
			{
				XmlKrlFile file = new XmlKrlFile(fileSystem, this, fileElement);
				FilesDictionary.Add(file.Name, file);
			}
		}

		public XElement Element { get; }
	}
}
