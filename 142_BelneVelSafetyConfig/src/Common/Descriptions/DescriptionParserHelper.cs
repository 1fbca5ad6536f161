namespace BelneVel.SafetyConfig.Common.Descriptions
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Xml;
    using BelneVel.CoreUtil.Attributes;
	using GCI = System.Globalization.NumberFormatInfo;

	/// <summary>
	///  Util class for device description parser
	/// </summary>
	[ExcludeFromAutomaticTest]
	public static class DescriptionParserHelper
	{
		/// <summary>
		/// Keeps one stream per resource name, open for the process lifetime and shared by every
		/// reader created from it.
		/// </summary>
		private static readonly Dictionary<string, Stream> CachedSchemasStreams;

		/// <summary>
		/// Setting for swithing off DTD resolver
		/// </summary>
		private static readonly XmlReaderSettings NoDtdReaderSettings;

		/// <summary>
		/// Initializes static members of the <see cref="DescriptionParserHelper"/> class.
		/// </summary>
		static DescriptionParserHelper()
		{
			CachedSchemasStreams = new Dictionary<string, Stream>(5);
			// A null resolver keeps referenced DTDs and external entities from being loaded.
			// ProhibitDtd false still lets a schema contain a DOCTYPE.
			NoDtdReaderSettings = new XmlReaderSettings
			{
				XmlResolver = null,
				ProhibitDtd = false
			};
		}

		/// <summary>
		/// Creates reader for input schema
		/// </summary>
		/// <param name="schemaResource">Schema resource location</param>
		/// <returns>New instance of XmlReader for input schema</returns>
		public static XmlReader GetSchema(string schemaResource)
		{
			Stream schemaResourceStream;
			if (!CachedSchemasStreams.TryGetValue(schemaResource, out schemaResourceStream))
			{
				schemaResourceStream = typeof(DescriptionParserHelper).Assembly.GetManifestResourceStream(schemaResource);
				CachedSchemasStreams[schemaResource] = schemaResourceStream;
			}

			// Rewound because the same cached stream is reused on every call. A reader from an
			// earlier call must be finished before this one is read, since both move the same
			// position.
			schemaResourceStream.Position = 0;
			return XmlReader.Create(schemaResourceStream, NoDtdReaderSettings);
		}

		/// <summary>
		/// This method returns the value of a <see cref="XmlAttribute"/>.
		/// </summary>
		/// <param name="node">The specified <see cref="XmlNode"/>.</param>
		/// <param name="attributeName">The name of the <see cref="XmlAttribute"/>.</param>
		/// <returns>
		///   Returns the value of the <see cref="XmlAttribute"/>.
		/// </returns>
		public static string GetAttributeValue(this XmlNode node, string attributeName)
		{
			// Throws NullReferenceException when the attribute is missing or the node has no
			// attribute collection; use ReadOptStringAttr for optional attributes.
			return node.Attributes[attributeName].Value;
		}

		/// <summary>
		/// This method returns a <see cref="XmlNodeList"/> containing <see cref="XmlNode"/> objects based on the xpath information.
		/// </summary>
		/// <param name="node">The specified <see cref="XmlNode"/>.</param>
		/// <param name="xpath">A String that represents a XPath declaration.</param>
		/// <returns>
		///   Returns a <see cref="XmlNodeList"/> containing <see cref="XmlNode"/> objects based on information given by the specified xpath
		/// </returns>
		public static XmlNodeList GetNodes(this XmlNode node, string xpath)
		{
			return node.SelectNodes(xpath);
		}

		/// <summary>
		/// This method returns a single <see cref="XmlNode"/> based on the xpath information.
		/// </summary>
		/// <param name="node">The specified <see cref="XmlNode"/>.</param>
		/// <param name="xpath">A String that represents a XPath declaration.</param>
		/// <returns>
		///   Returns the <see cref="XmlNode"/> based on the xpath information; or <see langword="null"/> if no matching node was found.
		/// </returns>
		public static XmlNode GetSingleNode(this XmlNode node, string xpath)
		{
			// Returns the first match in document order.
			return node.SelectSingleNode(xpath);
		}

		/// <summary>
		/// This method returns the value of a <see cref="XmlAttribute"/> if it is existing.
		/// </summary>
		/// <param name="node">The specified <see cref="XmlNode"/>.</param>
		/// <param name="attributeName">The name of the <see cref="XmlAttribute"/>.</param>
		/// <returns>
		///   Returns the value of the <see cref="XmlAttribute"/> if it exists; <c>string.Empty</c> otherwise
		/// </returns>
		public static string ReadOptStringAttr(this XmlNode node, string attributeName)
		{
		    // Attributes is null for non-element nodes, which are treated like a missing
		    // attribute.
		    return node.Attributes != null ? node.Attributes[attributeName] == null ? string.Empty : node.Attributes[attributeName].Value : string.Empty;
		}

		/// <summary>
		/// This method returns the value of a <see cref="XmlAttribute"/> if it exists; -or- <paramref name="defaultValue"/> otherwise
		/// </summary>
		/// <param name="node">The specified <see cref="XmlNode"/>.</param>
		/// <param name="attributeName">The name of the <see cref="XmlAttribute"/>.</param>
		/// <param name="defaultValue">The value that should be returned if the attribute was not found.</param>
		/// <returns>
		///   Returns the value of the <see cref="XmlAttribute"/> if it exists; <paramref name="defaultValue"/> otherwise
		/// </returns>
		public static string ReadOptStringAttr(this XmlNode node, string attributeName, string defaultValue)
		{
            return node.Attributes != null ? node.Attributes[attributeName] == null ? defaultValue : node.Attributes[attributeName].Value : defaultValue;
		}

		/// <summary>
		/// Retrieving an optional attribute value as <see langword="uint"/>.
		/// </summary>
		/// <param name="node">The specified <see cref="XmlNode"/>.</param>
		/// <param name="attributeName">The name of the <see cref="XmlAttribute"/>.</param>
		/// <returns>
		///   Returns the attribute value, or <c>0</c> if the attribute does not exist.
		/// </returns>
		public static uint ReadOptUintAttr(this XmlNode node, string attributeName)
		{
			// A missing attribute and a value of "0" both give 0, so callers cannot tell them
			// apart.
			if (node.Attributes != null)
			{
				var attribute = node.Attributes[attributeName];

				if (attribute == null)
				{
					return 0;
				}

				// Parses decimal only, with the invariant culture: "12" gives 12, while "0x0C" or
				// "-1" throw.
				return uint.Parse(attribute.Value, GCI.InvariantInfo);
			}

			return 0;
		}
	}
}
