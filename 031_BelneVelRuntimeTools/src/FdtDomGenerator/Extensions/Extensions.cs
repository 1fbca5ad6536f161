using System.Linq;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Extensions
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Xml.Linq;
    using System.Xml.Serialization;

    using Syritia.Fdt.Container;

    using BelneVel.RuntimeTools.FdtDomGenerator.Doms;

    /// <summary>
    /// This class provides static methods needed to generate C# code for a given FDT schema.
    /// </summary>
    internal static class Extensions
    {
        /// <summary>
        /// A set of prohibited names for symbols and members.
        /// </summary>
        private static string[] ReservedNames = new[] { "default", "string", "int", "uint", "byte", "short", "ushort", "double", "float", "operator", "checked", "fixed", "virtual", "UNKNOWN", "readonly", "base" };

        /// <summary>
        /// A dictionary associating a FDT schema to a generated namespace.
        /// </summary>
        private static IDictionary<string, string> Namespaces = new Dictionary<string, string>();

        /// <summary>
        /// The paths where FDT schemas may be found.
        /// </summary>
        public static string[] SearchPaths = new[] { FdtPaths.FdtSchemasPath };

        /// <summary>
        /// A dictionary for caching XML schema data.
        /// </summary>
        private static IDictionary<string, XmlDom> xmls = new Dictionary<string, XmlDom>();

        /// <summary>
        /// A dictionary for caching XSD schema data.
        /// </summary>
        private static IDictionary<string, XsdDom> xsds = new Dictionary<string, XsdDom>();

        /// <summary>
        /// A dictionary for caching code models.
        /// </summary>
        private static IDictionary<string, CodeDom> Schemas = new Dictionary<string, CodeDom>();

        private const string NamespacePrefix = "BelneVel.Dtms.Common.Xml.";

        /// <summary>
        /// Returns the prefix of an XML name.
        /// An XML name is a string of the form "PREFIX:LOCALNAME".
        /// </summary>
        /// <param name="name">XML name as "PREFIX:LOCALNAME".</param>
        /// <returns>Prefix of XML name.</returns>
        public static string GetPrefix(this string name)
        {
            // A name without a colon has no prefix and yields null rather than an empty string, so
            // callers can tell "no prefix" from an empty one.
            int pos = name.IndexOf(':');
            if (pos >= 0)
            {
                return name.Substring(0, pos);
            }

            return null;
        }

        /// <summary>
        /// Returns the local part of an XML name.
        /// An XML name is a string of the form "PREFIX:LOCALNAME".
        /// </summary>
        /// <param name="name">XML name as "PREFIX:LOCALNAME".</param>
        /// <returns>LOCALNAME part of XML name.</returns>
        public static string GetLocalName(this string name)
        {
            // Splits at the first colon, so for "a:b:c" the local name is "b:c".
            int pos = name.IndexOf(':');
            if (pos >= 0)
            {
                return name.Substring(pos + 1);
            }

            return name;
        }

        /// <summary>
        /// Creates a valid symbol from the original name and a set of other already known symbols.
        /// </summary>
        /// <param name="originalName">The base name of the symbol.</param>
        /// <param name="otherSymbols">The already known symbols.</param>
        /// <param name="reservedPostfixes">A set of post fixes that the created symbol must not conflict with.</param>
        /// <returns>A unique symbol.</returns>
        public static string CreateSymbol(this string originalName, IEnumerable<string> otherSymbols, string[] reservedPostfixes)
        {
            // Maps the name onto identifier characters: letters and '_' are kept, '-', '.' and ':'
            // become '_', and any other character throws. For example "1-Foo.Bar" becomes
            // "_1_Foo_Bar".
            StringBuilder builder = new StringBuilder();
            foreach (char ch in originalName.ToCharArray())
            {
                if (char.IsLetter(ch) || ch == '_')
                {
                    builder.Append(ch);
                }
                else if (char.IsDigit(ch))
                {
                    // An identifier may not start with a digit, so a leading digit gets a '_' in
                    // front of it.
                    if (builder.Length == 0)
                    {
                        builder.Append('_');
                    }

                    builder.Append(ch);
                }
                else if (ch == '-' || ch == '.' || ch == ':')
                {
                    builder.Append('_');
                }
                else
                {
                    // Spaces and other punctuation are not mapped, so names containing them abort
                    // generation here instead of producing an invalid identifier.
                    throw new System.InvalidOperationException();
                }
            }

            originalName = builder.ToString();
            string tmp = originalName;
            bool collision = true;
            // Tries the plain name first and then "_1", "_2" and so on. For example "Foo" becomes
            // "Foo_1" when "Foo" is taken, and "Foo_2" when "Foo_1" is taken too. The loop ends
            // only when a free candidate is found.
            for (int i = 1; ; i++)
            {
                // Reserved names are checked case-sensitively, so "Default" passes while "default"
                // gets a numeric suffix.
                collision = ReservedNames.Contains(tmp) || otherSymbols.Contains(tmp);

                // A candidate is also rejected if an existing symbol equals it plus a reserved
                // postfix. This keeps names derived from the candidate by appending a postfix from
                // clashing with symbols already known.
                if (!collision && reservedPostfixes != null)
                {
                    foreach (string postfix in reservedPostfixes)
                    {
                        if (otherSymbols.Contains(tmp + postfix))
                        {
                            collision = true;
                            break;
                        }
                    }
                }

                if (!collision)
                {
                    break;
                }

                // The suffix always goes on the sanitized base, not on the previous candidate, so
                // suffixes never pile up as "Foo_1_2".
                tmp = originalName + "_" + i;
            }

            return tmp;
        }

        /// <summary>
        /// Same as the enumerable overload, but it also records the result in the list. That way
        /// later calls on the same list cannot return the same symbol.
        /// </summary>
        public static string CreateSymbol(this string originalName, IList<string> otherSymbols, string[] reservedPostfixes)
        {
            string name = CreateSymbol(originalName, (IEnumerable<string>)otherSymbols, reservedPostfixes);
            otherSymbols.Add(name);
            return name;
        }

        /// <summary>
        /// Returns a valid namespace for a given schema.
        /// </summary>
        /// <param name="schema">Schema.</param>
        /// <returns>Namespace for schema.</returns>
        public static string GetNamespace(this string schema)
        {
            // Each schema is mapped once, so repeated calls return the same namespace even though
            // CreateSymbol would pick a new suffix on a second run.
            if (!Namespaces.ContainsKey(schema))
            {
                string name = schema;
                if (name.StartsWith("x-schema:"))
                {
                    // The 9 removed characters are the length of "x-schema:".
                    name = name.Substring(9);
                }

                if (name.EndsWith(".xml") || name.EndsWith(".xsd"))
                {
                    // The 4 removed characters are the length of ".xml" or ".xsd". For example
                    // "x-schema:Foo.xml" becomes "Foo", giving "BelneVel.Dtms.Common.Xml.Foo".
                    name = name.Substring(0, name.Length - 4);
                }

                Namespaces.Add(schema, NamespacePrefix + CreateSymbol(name, Namespaces.Values.Select(v => v.Substring(NamespacePrefix.Length)), null));
            }

            return Namespaces[schema];
        }

        /// <summary>
        /// Returns the XML local name for a given XML name.
        /// </summary>
        /// <param name="element">Element corresponing to the XML namespace context.</param>
        /// <param name="name">XML name.</param>
        /// <returns>Name of element with namespace as prefix.</returns>
        private static string GetXmlName(XElement element, XName name)
        {
            if (string.IsNullOrEmpty(name.NamespaceName))
            {
                return name.LocalName;
            }

            // Uses the prefix that is in scope at this element, so the path shows prefixes as
            // written in the document rather than full namespace URIs.
            return element.GetPrefixOfNamespace(name.NamespaceName) + ":" + name.LocalName;
        }

        /// <summary>
        /// Returns the namespace-independend path for a given element.
        /// This is used for debug purposes.
        /// </summary>
        /// <param name="element">Element to return path for.</param>
        /// <returns>The path of the element starting from the root node.</returns>
        public static string GetPath(this XElement element)
        {
            StringBuilder builder = new StringBuilder();
            while (element != null)
            {
                // Builds the path from the leaf upward, putting each name and then a '/' at the
                // front. A root "a" with child "b" gives "/a/b".
                builder.Insert(0, GetXmlName(element, element.Name));
                element = element.Parent;
                builder.Insert(0, '/');
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns the namespace-independent path of an attribute.
        /// </summary>
        /// <param name="attribute">Attribute to return path for.</param>
        /// <returns>The path of the attribute starting from the root node.</returns>
        public static string GetPath(this XAttribute attribute)
        {
            return attribute.Parent.GetPath() + "@" + GetXmlName(attribute.Parent, attribute.Name);
        }

        private static IList<XAttribute> RemoveNamespaceDeclarations(this IList<XAttribute> value)
        {
            // Walks backwards so that RemoveAt does not shift the indexes still to be visited.
            for (int i = value.Count - 1; i >= 0; i--)
            {
                if (value[i].IsNamespaceDeclaration)
                {
                    value.RemoveAt(i);
                }
            }

            return value;
        }

        private static void Verify(this IEnumerable<XAttribute> a, IEnumerable<XAttribute> b)
        {
            // Namespace declarations are dropped before comparing. Where the serializer places
            // xmlns attributes does not affect the data it reproduces.
            IList<XAttribute> l1 = new List<XAttribute>(a).RemoveNamespaceDeclarations();
            IList<XAttribute> l2 = new List<XAttribute>(b).RemoveNamespaceDeclarations();

            if (l1.Count != l2.Count)
            {
                throw new System.InvalidOperationException();
            }

            // Attributes are paired by name regardless of order, and matched pairs are removed so
            // each one is used once. Together with the count check, every attribute must have
            // exactly one counterpart.
            for (int i = l1.Count - 1; i >= 0; i--)
            {
                bool found = false;
                for (int j = l2.Count - 1; j >= 0; j--)
                {
                    if (l1[i].Name.Equals(l2[j].Name))
                    {
                        Verify(l1[i], l2[j]);
                        found = true;
                        l1.RemoveAt(i);
                        l2.RemoveAt(j);
                        break;
                    }
                }

                if (!found)
                {
                    throw new System.InvalidOperationException();
                }
            }
        }

        private static void Verify(this IEnumerable<XElement> a, IEnumerable<XElement> b)
        {
            List<XElement> l1 = new List<XElement>(a);
            List<XElement> l2 = new List<XElement>(b);

            if (l1.Count != l2.Count)
            {
                throw new System.InvalidOperationException();
            }

            // Children are paired by name regardless of order. Siblings with the same name are
            // paired in the order the backward scan meets them, and each pair is then compared
            // recursively.
            for (int i = l1.Count - 1; i >= 0; i--)
            {
                bool found = false;
                for (int j = l2.Count - 1; j >= 0; j--)
                {
                    if (l1[i].Name.Equals(l2[j].Name))
                    {
                        Verify(l1[i], l2[j]);
                        found = true;
                        l1.RemoveAt(i);
                        l2.RemoveAt(j);
                        break;
                    }
                }

                if (!found)
                {
                    throw new System.InvalidOperationException();
                }
            }
        }

        private static void Verify(this XAttribute a, XAttribute b)
        {
            if (a.Name.ToString() != b.Name.ToString())
            {
                throw new System.InvalidOperationException();
            }

            if (a.Value != b.Value)
            {
                throw new System.InvalidOperationException();
            }
        }

        /// <summary>
        /// Throws InvalidOperationException at the first difference in names, attribute values or
        /// child structure. Text content of elements is not compared.
        /// </summary>
        public static void Verify(this XElement a, XElement b)
        {
            if (a.Name.ToString() != b.Name.ToString())
            {
                throw new System.InvalidOperationException();
            }

            Verify(a.Attributes(), b.Attributes());
            Verify(a.Elements(), b.Elements());
        }

        private static T Load<T>(string filename, XmlSerializer serializer)
        {
            // Strip the prefix from the schema name
            int pos = filename.IndexOf(':');
            // Only a prefix of at least one character is removed, so a name beginning with ':' is
            // used as given.
            if (pos > 0)
            {
                filename = filename.Substring(pos + 1);
            }

            // Search schema in all given search paths
            foreach (string path in SearchPaths)
            {
                // The search paths are tried in order, and the first one that holds the file wins.
                string absolutePath = System.IO.Path.Combine(path, filename);

                if (!System.IO.File.Exists(absolutePath))
                {
                    continue;
                }

                FileStream fileStream = new FileStream(absolutePath, FileMode.Open, FileAccess.Read);
                object model = serializer.Deserialize(fileStream);
                fileStream.Close();

                // The file is serialized back and compared with the original. If the model drops
                // or changes anything the serializer cannot represent, loading fails instead of
                // generating incomplete code.
                StringWriter writer = new StringWriter();
                serializer.Serialize(writer, model);
                writer.Close();

                // Verify serializer serialization output
                XDocument roundTripped = XDocument.Parse(writer.ToString());
                XDocument original = XDocument.Load(absolutePath);
                Verify(roundTripped.Root, original.Root);

                return (T)model;
            }

            throw new FileNotFoundException(filename + " not found in any search path.");
        }

        /// <summary>
        /// Loads a XML schema, given its file name or XML name.
        /// </summary>
        /// <param name="name">XML schema file name or XML name.</param>
        /// <returns>The requested XML schema.</returns>
        public static XmlDom GetXml(string name)
        {
            // Results are cached under the name as passed in, so "x-schema:Foo.xml" and "Foo.xml"
            // are loaded and cached separately.
            if (xmls.ContainsKey(name))
            {
                return xmls[name];
            }

            XmlDom result = Load<XmlDom>(name, XmlDom.Serializer);

            string tmp = name;
            int pos = tmp.IndexOf(':');
            if (pos >= 0)
            {
                tmp = tmp.Substring(pos + 1);
            }

            // The model name is the file name without its prefix and last extension. For example
            // "x-schema:Foo.xml" gives "Foo".
            pos = tmp.LastIndexOf('.');
            tmp = tmp.Substring(0, pos);
            result.Name = tmp;
            result.Validate();

            // The schema is cached only after Validate succeeds, so a schema that fails validation
            // is loaded again on the next request.
            xmls.Add(name, result);
            return result;
        }

        /// <summary>
        /// Loads a XSD schema from a given XSD file.
        /// </summary>
        /// <param name="name">XSD file to load.</param>
        /// <returns>The XSD schema.</returns>
        public static XsdDom GetXsd(string name)
        {
            if (xsds.ContainsKey(name))
            {
                return xsds[name];
            }

            XsdDom result = Load<XsdDom>(name, XsdDom.Serializer);

            result.Validate();

            xsds.Add(name, result);
            return result;
        }

        /// <summary>
        /// Returns a generator for a given XSD or XML schema.
        /// </summary>
        /// <param name="name">The file name of the XML or XSD schema.</param>
        /// <returns>A generator for the given schema.</returns>
        public static CodeDom GetCode(this string name)
        {
            if (Schemas.ContainsKey(name))
            {
                return Schemas[name];
            }

            CodeDom result;
            // Only names ending in ".xsd" go through the XSD path. Every other name is treated as
            // an XML schema.
            if (name.EndsWith(".xsd"))
            {
                result = GetXsd(name).Convert(name);
            }
            else
            {
                result = GetXml(name).Convert();
            }

            if (result == null)
            {
                throw new System.InvalidOperationException();
            }

            return result;
        }
    }
}
