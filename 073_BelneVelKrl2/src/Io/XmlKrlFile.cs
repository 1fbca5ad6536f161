using System;
using System.IO;
using System.Xml.Linq;
using BelneVel.Krl2.Io.Base;

namespace BelneVel.Krl2.Io
{
	/// <summary>
	/// A file in a <see cref="XmlKrlFileSystem"/>.
	/// </summary>
	internal class XmlKrlFile : KrlFileBase
	{
		public XmlKrlFile(KrlFileSystemBase fileSystem, KrlDirectoryBase parent, XElement element) : base(fileSystem, parent, element.GetName())
		{
			Element = element;
		}

		public XElement Element { get; }

		public override Stream OpenRead()
		{
			// Content lives in the element as base64 text. FromBase64String throws FormatException
			// if that text is not valid base64.
			return new MemoryStream(Convert.FromBase64String(Element.Value));
		}

		public override Stream OpenWrite()
		{
			MemoryStream memoryStream = new MemoryStream();
			return new StreamWrapper(
				memoryStream,
				() =>
				{
					// The element text is replaced only when the wrapper invokes this callback.
					// The change event fires after the new value is stored.
					Element.Value = Convert.ToBase64String(memoryStream.ToArray());
					this.RaiseFileChanged();
				});
		}

		/// <summary>
		/// Updates the parent directory and name of the file.
		/// </summary>
		/// <param name="parent">The new parent directory.</param>
		/// <param name="newName">The new name.</param>
		internal void Update(XmlKrlDirectory parent, string newName)
		{
			base.Update(parent, newName);
		}
	}
}
