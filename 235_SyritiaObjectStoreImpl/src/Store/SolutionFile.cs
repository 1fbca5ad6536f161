/*
 * Writes a root's object tree to the solution's XML model file and builds it again from that file.
 * Write emits a header with the version, the solution type and the catalog and lexicon paths,
 * followed by the object tree written recursively. Reading takes two steps: ReadHeader parses the
 * document and returns it, then ReadObjects takes that document and fills an existing root.
 * Children are created in document order under their composition, and each object's fields are
 * read before its children.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Syritia.Internal.ObjectStore.Data;
using Syritia.ObjectStoreImpl.DomainObjects;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// Writes the object tree of a root into the model file kept in the project archive and reads it back:
	/// one Object element per object (type, id, name) with its Field elements and a Composition element
	/// per composition holding the children in order.
	/// </summary>
	internal static class SolutionFile
	{
		internal const string ModelFileName = ".objectstore.xml";

		internal static void Write(Stream stream, DomainRoot root, Version version, string solutionType, string[] catalogs, string[] lexicons)
		{
			var document = new XElement(
				"Solution",
				new XAttribute("Version", version),
				new XAttribute("Type", solutionType),
				catalogs.Select(c => new XElement("Catalog", new XAttribute("Path", c))),
				lexicons.Select(l => new XElement("Lexicon", new XAttribute("Path", l))),
				WriteObject(root));
			document.Save(stream);
		}

		internal static XElement ReadHeader(Stream stream, out Version version, out string solutionType)
		{
			var document = XElement.Load(stream);
			// A file without a Version attribute reads as version 0.0.
			version = Version.Parse((string)document.Attribute("Version") ?? "0.0");
			solutionType = (string)document.Attribute("Type");
			return document;
		}

		/// <summary>Builds the objects below <paramref name="root"/> from the file's root Object element.</summary>
		internal static void ReadObjects(XElement document, DomainRoot root)
		{
			var element = document.Element("Object");
			// The root takes the id and name stored in the file and is registered before any
			// children are read.
			root.Id = (int)element.Attribute("Id");
			root.Name = (string)element.Attribute("Name");
			root.Register(root);
			ReadContent(element, root, root);
		}

		private static XElement WriteObject(AutomationObject obj)
		{
			var element = new XElement(
				"Object",
				new XAttribute("Type", (obj as IPersistentObject)?.TypeInfo ?? obj.GetType().AssemblyQualifiedName),
				new XAttribute("Id", obj.Id),
				new XAttribute("Name", obj.Name ?? string.Empty),
				new XAttribute("Switches", obj.Switches));
			obj.WriteFields(new XmlFieldWriter(element));
			if (obj is AutomationComposite composite)
			{
				foreach (var composition in composite.Compositions)
				{
					element.Add(new XElement("Composition", new XAttribute("Name", composition.Key), composition.Value.Select(WriteObject)));
				}
			}

			return element;
		}

		private static void ReadContent(XElement element, AutomationObject obj, AutomationRoot root)
		{
			obj.ReadFields(new XmlFieldReader(element));
			if (!(obj is AutomationComposite composite))
			{
				return;
			}

			foreach (var compositionElement in element.Elements("Composition"))
			{
				var name = (string)compositionElement.Attribute("Name");
				var list = composite.GetList(name, true);
				foreach (var childElement in compositionElement.Elements("Object"))
				{
					var prototype = (AutomationObject)Activator.CreateInstance(ResolveType((string)childElement.Attribute("Type")), true);
					// The list's current count becomes the child's position, so children keep
					// their order from the file; Switches is read as int and narrowed to short.
					var child = prototype.Create(root, composite, (int)childElement.Attribute("Id"), (string)childElement.Attribute("Name"), list.Count, (short)(int)childElement.Attribute("Switches"), composite);
					child.CompositionName = name;
					list.Add(child);
					ReadContent(childElement, child, root);
				}
			}
		}

		private static Type ResolveType(string typeInfo)
		{
			// Tries the full stored type string first; when that fails, for instance because the
			// named assembly is not found, only the part before the first comma is looked up in
			// each loaded assembly, and the first match wins.
			var type = Type.GetType(typeInfo, false);
			if (type != null)
			{
				return type;
			}

			var fullName = typeInfo.Split(',')[0].Trim();
			type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName, false)).FirstOrDefault(t => t != null);
			return type ?? throw new TypeLoadException("The type '" + typeInfo + "' stored in the solution cannot be loaded.");
		}
	}
}
