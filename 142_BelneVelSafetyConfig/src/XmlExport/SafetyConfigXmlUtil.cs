/*
 * Validates XML documents against an XSD schema set and saves them to disk. Validation builds a
 * fresh XmlSchemaSet from a schema Uri's local path, using either a given Uri or the Schema
 * property. The Schema property defaults on first read to SafetyConfigImport.xsd in a Schemes
 * folder under the application startup path. XmlDocument inputs are first re-parsed into an
 * XDocument from their OuterXml. Schema errors go to the handler; with a null handler,
 * XDocument.Validate throws instead.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using BelneVel.AFApplicationCore;
using System.IO;

namespace BelneVel.SafetyConfig.XmlExport
{
	public class SafetyConfigXmlUtil : ISafetyConfigXmlUtil
	{
		/// <summary>
		/// Backing field for Schema; it stays null until the first read or an explicit set.
		/// </summary>
		private Uri schema;

		public Uri Schema
		{
			get
			{
				// Because this check runs on every read, setting Schema to null makes the next
				// read rebuild the default path.
				if (schema == null)
				{
					string schemaPath = Path.Combine(Path.Combine(TheApplication.ApplicationStartupPath, "Schemes"), "SafetyConfigImport.xsd");
					schema = new Uri(schemaPath);
				}
				
				return schema;
			}
			set
			{
				schema = value;
			}
		}

		public void ValidateXDocument(XDocument document, Uri schemaUri, ValidationEventHandler handler)
		{
			XmlSchemaSet schemaSet = XmlSchemaSet(schemaUri);

			document.Validate(schemaSet, handler);
		}

		public void ValidateXDocument(XDocument document, ValidationEventHandler handler)
		{
			document.Validate(DefaultSafetyXmlSchemaSet, handler);
		}

		/// <summary>
		/// Only this overload checks its arguments; the other overloads pass null straight on.
		/// </summary>
		public void ValidateXmlDocument(XmlDocument xmlDocument, Uri schemaUri, ValidationEventHandler handler)
		{
			if (xmlDocument == null)
			{
				throw new ArgumentNullException("xmlDocument");
			}
			
			if (schemaUri == null)
			{
				throw new ArgumentNullException("schemaUri");
			}

			// Validation runs on a re-parsed copy, so annotations that Validate adds never reach
			// the caller's XmlDocument.
			var document = ConvertXmlDocumentToXDocument(xmlDocument);
			XmlSchemaSet schemaSet = XmlSchemaSet(schemaUri);

			document.Validate(schemaSet, handler);
		}

		public void ValidateXmlDocument(XmlDocument xmlDocument, ValidationEventHandler handler)
		{
			ConvertXmlDocumentToXDocument(xmlDocument).Validate(DefaultSafetyXmlSchemaSet, handler);
		}

		public virtual void SaveXmlDocument(XmlDocument xmlDocument, string path)
		{
			var document = ConvertXmlDocumentToXDocument(xmlDocument);
			SaveXDocument(document, path);
		}

		public virtual void SaveXDocument(XDocument xmlDocument, string path)
		{
			xmlDocument.Save(path);
		}

		/// <summary>
		/// Creates a new set and reloads the schema file from disk on every read.
		/// </summary>
		private XmlSchemaSet DefaultSafetyXmlSchemaSet
		{
			get
			{
				var schemaSet = new XmlSchemaSet();
				schemaSet.Add(null, Schema.LocalPath);
				return schemaSet;
			}
		}

		private static XmlSchemaSet XmlSchemaSet(Uri schemaUri)
		{
			var schemaSet = new XmlSchemaSet();
			// Passing null as the target namespace makes the set use the schema file's own
			// targetNamespace.
			schemaSet.Add(null, schemaUri.LocalPath);
			
			return schemaSet;
		}

		private XDocument ConvertXmlDocumentToXDocument(XmlDocument document)
		{
			return XDocument.Parse(document.OuterXml);
		}
	}
}
