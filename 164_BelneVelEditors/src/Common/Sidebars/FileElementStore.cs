/*
 * Works with an XML tree under Root in which File elements carry a Path attribute and nested
 * elements carry an Id attribute. Lookups first find the File element for a path, then an element
 * by Id inside it, and FindOrCreateFileElement adds a File node when no path matches.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using BelneVel.Editors.Common.Sidebars.IconBar;

namespace BelneVel.Editors.Common.Sidebars
{
	public class FileElementStore : IElementStore
	{
		private XElement Root { get; set; }

		#region Implementation of IElementStore

		public void Delete(ISidebarElement elementToRemove)
		{
		}

		public void Export(string path)
		{
		}

		public IEnumerable<ISidebarElement> Load()
		{
			return new List<ISidebarElement>();
		}

		public void Save(IEnumerable<ISidebarElement> elements)
		{
		}

		public void Save(ISidebarElement sidebarElement)
		{
		}

		#endregion

		private XElement CreateXElement(ISidebarElement element)
		{
			return new XElement("Element");
		}

		/// <summary>
		/// Descendants walks every level below the File element, not just its direct children, and
		/// the first Id match in document order wins. Equals compares ordinally and
		/// case-sensitively, and null comes back when nothing matches.
		/// </summary>
		private XElement FindElement(XElement fileElement, string id)
		{
			foreach (XElement xElement in fileElement.Descendants()) {
				XAttribute attribute = xElement.Attribute("Id");
				if (attribute != null && attribute.Value.Equals(id)) {
					return xElement;
				}
			}
			return null;
		}

		/// <summary>
		/// Descendants("File") finds File elements at any depth under Root. An empty Path attribute
		/// is rejected before the comparison, so an empty file string never matches and yields
		/// null.
		/// </summary>
		private XElement FindFileElement(string file)
		{
			foreach (XElement xElement in Root.Descendants("File")) {
				XAttribute attribute = xElement.Attribute("Path");
				if (attribute != null && !string.IsNullOrEmpty(attribute.Value) && attribute.Value == file) {
					return xElement;
				}
			}
			return null;
		}

		/// <summary>
		/// A second call with the same path finds the node appended here rather than adding
		/// another. With an empty path, however, FindFileElement never matches, so each call
		/// appends one more File element.
		/// </summary>
		private XElement FindOrCreateFileElement(string file)
		{
			XElement result = FindFileElement(file);
			if (result != null) {
				return result;
			}

			var fileElement = new XElement("File", new XAttribute("Path", file));
			Root.Add(fileElement);
			return fileElement;
		}
	}
}
