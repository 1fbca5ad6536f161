/*
 * Holds an XML document whose root is wrapped as a PipeElement, and offers ways to build, load,
 * parse and save it. The public constructors create a fresh Pipe root under a 1.0 utf-8
 * declaration and can add namespace declarations. Load and Parse hand the parsed document to a
 * private constructor that wraps its existing root. All Save overloads, WriteTo and ToString write
 * that same Document.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.JntPositionCtrl
{
	public class JntPositionCtrlDocument : IMachineConfigFile
	{
		public static XNamespace DefaultNamespace => XNamespace.None;

		public XDocument Document
		{
			get;
		}

		public PipeElement Pipe
		{
			get;
		}

		public JntPositionCtrlDocument()
			: this(DefaultNamespace, includeAdditionalNamespaces: true)
		{
		}

		public JntPositionCtrlDocument(XNamespace ns, bool includeAdditionalNamespaces)
		{
			Pipe = new PipeElement(ns + "Pipe");
			Document = new XDocument(new XDeclaration("1.0", "utf-8", string.Empty), Pipe.Element);
			if (includeAdditionalNamespaces)
			{
				SetNamespaces();
			}
		}

		private JntPositionCtrlDocument(XDocument document)
		{
			// Pipe wraps whatever document.Root is; no check is made that the root is named Pipe.
			Document = document ?? throw new ArgumentNullException("document");
			Pipe = new PipeElement(document.Root);
		}

		public static JntPositionCtrlDocument Load(Stream stream)
		{
			return new JntPositionCtrlDocument(XDocument.Load(stream));
		}

		public static JntPositionCtrlDocument Load(TextReader reader)
		{
			return new JntPositionCtrlDocument(XDocument.Load(reader));
		}

		public static JntPositionCtrlDocument Load(XmlReader reader)
		{
			return new JntPositionCtrlDocument(XDocument.Load(reader));
		}

		public static JntPositionCtrlDocument Parse(string xml)
		{
			return new JntPositionCtrlDocument(XDocument.Parse(xml));
		}

		public void Save(string filePath)
		{
			// FileMode.Create truncates an existing file, so the saved document replaces its
			// previous contents entirely.
			using (FileStream stream = new FileStream(filePath, FileMode.Create))
			{
				Save(stream);
			}
		}

		public void Save(Stream stream)
		{
			Document.Save(stream);
		}

		public void Save(TextWriter textWriter)
		{
			Document.Save(textWriter);
		}

		public void Save(XmlWriter xmlWriter)
		{
			Document.Save(xmlWriter);
		}

		public void WriteTo(Stream stream)
		{
			Save(stream);
		}

		public override string ToString()
		{
			using (Utf8StringWriter utf8StringWriter = new Utf8StringWriter())
			{
				// ToString goes through the TextWriter overload, so the returned text is the same
				// as a TextWriter save, declaration included.
				Save(utf8StringWriter);
				return utf8StringWriter.ToString();
			}
		}

		private void SetNamespaces()
		{
			XNamespace xNamespace = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");
			// A default xmlns is written only when the root has a namespace, so with
			// DefaultNamespace (XNamespace.None) no xmlns attribute is added.
			if (Pipe.Element.Name.Namespace != XNamespace.None)
			{
				Pipe.Element.SetAttributeValue("xmlns", Pipe.Element.Name.Namespace);
			}
			// Declares the xsi prefix on the root even when no attribute uses it.
			Pipe.Element.SetAttributeValue(XNamespace.Xmlns + "xsi", xNamespace);
		}
	}
}
