/*
 * Turns a parsed schema model (XmlDom) into a code model (CodeDom) of enums, classes and namespace
 * prefixes, and also offers name lookups and a structural check on that schema. Convert first
 * makes an enum for each enumeration attribute, then a class for each element. Each class gets
 * properties from its attribute references, its element references and nested groups, and from its
 * content and model settings. Qualified names such as "p:name" are resolved through GetSchema,
 * which follows a namespace prefix to another schema. The static constructor fills LookUpTable
 * once, and the type helpers and Validate read it; Convert does not call Validate.
 */
using BelneVel.RuntimeTools.FdtDomGenerator.Constraints;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using BelneVel.RuntimeTools.FdtDomGenerator.Doms;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Extensions
{
	static class XmlExtensions
	{
		/// <summary>
		/// Maps schema data type names to XSD type names. The null entry marks "enumeration", whose
		/// values become a generated enum, and a leading "*" marks entries for which GetXsdDataType
		/// yields null. Indexing with a name not listed here throws KeyNotFoundException.
		/// </summary>
		static IDictionary<string, string> LookUpTable;
		static XmlExtensions()
		{
			LookUpTable = new Dictionary<string, string>();
			LookUpTable.Add("bin.base64", "base64Binary");
			LookUpTable.Add("bin.hex", "hexBinary");
			LookUpTable.Add("boolean", "*boolean");
			LookUpTable.Add("date", "date");
			LookUpTable.Add("dateTime", "dateTime");
			LookUpTable.Add("enumeration", null);
			LookUpTable.Add("float", "float");
			LookUpTable.Add("i1", "byte");
			LookUpTable.Add("i2", "short");
			LookUpTable.Add("i4", "int");
			LookUpTable.Add("i8", "long");
			LookUpTable.Add("id", "ID");
			LookUpTable.Add("number", "decimal");
			LookUpTable.Add("string", "string");
			LookUpTable.Add("time", "time");
			LookUpTable.Add("ui1", "unsignedByte");
			LookUpTable.Add("ui2", "unsignedShort");
			LookUpTable.Add("ui4", "unsignedInt");
			LookUpTable.Add("ui8", "unsignedLong");
			LookUpTable.Add("uri", "anyURI");
			LookUpTable.Add("uuid", "*guid");
		}

		/// <summary>
		/// Returns the XSD name to record on a property, or null when none is needed. That is the
		/// case for enumeration, for "*" entries, and when converting the XSD name to a .NET type
		/// and back gives the same name, so only XSD names that differ from their type's default
		/// are kept.
		/// </summary>
		static string GetXsdDataType(string type)
		{
			var xsdDataType = LookUpTable[type];

			if (xsdDataType == null)
			{
				return xsdDataType;
			}

			if (xsdDataType.StartsWith("*"))
			{
				return null;
			}

			if (xsdDataType == CodeExtensions.GetDefaultXsdTypeForDotNetType(CodeExtensions.GetDotNetTypeForXsdType(xsdDataType)))
			{
				return null;
			}

			return xsdDataType;
		}

		/// <summary>
		/// Enumeration gets "*" plus the schema type name, the marker this code uses for a
		/// reference to a generated type. All other entries go through CodeExtensions, "*" entries
		/// included.
		/// </summary>
		static string GetDotNetType(string type)
		{
			var xsdDataType = LookUpTable[type];

			if (xsdDataType == null)
			{
				return "*" + type;
			}

			return CodeExtensions.GetDotNetTypeForXsdType(xsdDataType);
		}

		/// <summary>
		/// Only attributes of type enumeration produce an enum; others return null and Convert
		/// skips them. An enumeration without Values throws.
		/// </summary>
		static CodeEnum CreateEnum(XmlDom dom, XmlDomAttribute attribute, IList<string> listOfSymbols)
		{
			if (LookUpTable[attribute.Type] != null)
			{
				return null;
			}

			if (attribute.Values == null)
			{
				throw new InvalidOperationException();
			}

			IList<CodeEnumValue> codeEnumValues = new List<CodeEnumValue>();

			// This list is seeded with the enum's own symbol and is the scope the member symbols
			// are created in, separate from the document-wide listOfSymbols.
			var parentListOfEnumSymbols = new List<string>();

			var enumName = Extensions.CreateSymbol(attribute.Name, listOfSymbols, null);
            parentListOfEnumSymbols.Add(enumName);

            // The first member has no Name and stands for content values that match none of the
            // listed ones.
            codeEnumValues.Add(new CodeEnumValue
			{
				Name = null,
				Summary = "Placeholder for undefined content values.",
				Symbol = Extensions.CreateSymbol("Unknown", parentListOfEnumSymbols, null),

            });

            // Values are space separated, and empty pieces from repeated spaces are dropped, so
            // "red  blue" yields Unknown, red and blue.
            foreach (string value in attribute.Values.Split(' '))
			{
				if (!string.IsNullOrEmpty(value))
				{
					codeEnumValues.Add(new CodeEnumValue
					{
						Name = value,
						Summary = "Value of '" + value + "'",
						Symbol = Extensions.CreateSymbol(value, parentListOfEnumSymbols, null),
					});
				}
			}

			return new CodeEnum
			{
				Name = attribute.Name,
				Summary = "The document object model of attribute '" + attribute.Name + "' in namespace 'x-schema:" + dom.Name + ".xml'.",
				Values = codeEnumValues.ToArray(),
				Symbol = enumName,
			};
        }

        static XmlDom GetSchemaForType(this XmlDom dom, string typeName)
        {
            return GetSchema(dom, Extensions.GetPrefix(typeName));
        }

        /// <summary>
        /// One name gives its own .NET type, several give "object", and none throws. Every caller
        /// in this class passes exactly one name.
        /// </summary>
        static string ResolveDotNetType(CodePropertyName[] names)
        {
            if (names.Length == 0)
            {
                throw new InvalidOperationException();
            }

            if (names.Length == 1)
            {
                return names[0].DotNetType;
            }

            return "object";
        }

        /// <summary>
        /// A "*" type refers to a generated type. An element name means a class, which is nullable;
        /// otherwise the name must be an enumeration attribute, whose enum is not. GetAttribute
        /// throws when no such attribute exists.
        /// </summary>
        private static bool IsNullable(XmlDom dom, string dotNetType)
        {
            if (dotNetType.StartsWith("*"))
            {
                // Check for attribute of element.
                if (dom.GetElement(dotNetType.Substring(1)) != null)
                {
                    return true;
                }

                if (dom.GetAttribute(dotNetType.Substring(1)).Type != "enumeration")
                {
                    throw new InvalidOperationException();
                }

                return false;
            }

            return CodeExtensions.IsNullable(dotNetType, null);
        }

        /// <summary>
        /// Builds the property for an attribute reference whose Type is a possibly prefixed name.
        /// The attribute and its namespace are looked up in the schema that prefix points to.
        /// </summary>
        static CodeClassProperty CreateProperty(XmlDom dom, XmlDomAttributeReference attributeReference, IList<string> listOfSymbols)
        {
            XmlDomAttribute attribute = dom.GetAttribute(attributeReference.Type);

            IList<Constraint> listOfConstraints = new List<Constraint>();

            // Add MaxLength Constraint To The List.
            if (attribute.MaxLengthSpecified)
            {
                listOfConstraints.Add(new MaxLengthConstraint
                {
                    Value = attribute.MaxLength,
                });
            }

            // An enumeration attribute's .NET type is "*" plus the reference name, pointing at the
            // enum that CreateEnum made from the same attribute.
            var names = new[]
			{
				new CodePropertyName
				{
					Name = attribute.Name,
					Constraints = listOfConstraints.ToArray(),
					Namespace = CreateSchemaUri(dom.GetSchemaForType(attributeReference.Type).Name),
					DataType = GetXsdDataType(attribute.Type),
					DotNetType = attribute.Type != "enumeration" ? GetDotNetType(attribute.Type) : "*" + attributeReference.Type,
				}
			};

			string dotNetType = ResolveDotNetType(names);

            // The reference's Default wins over the attribute's own Default, and the property is
            // required only when the reference says Yes.
            return new CodeClassProperty
            {
                Summary = "Gets oder sets the content of the field '" + attributeReference.Type + "'",
                Symbol = Extensions.CreateSymbol(attributeReference.Type, listOfSymbols, CodeExtensions.ReservedPostfixes),
                Type = CodePropertyType.Attribute,
                DefaultValue = CodeExtensions.ResolveDefaultValue(dotNetType, attributeReference.Default ?? attribute.Default),
				Required = attributeReference.Required == XmlDomYesNo.Yes,
				DotNetType = dotNetType,
				Names = names,
			};
		}

		/// <summary>
		/// "*" means unbounded and is returned as 0, and a missing value means 1. Anything else
		/// goes to int.Parse, which throws on text that is not a number.
		/// </summary>
		static int ParseMaxOccurs(string value)
		{
			if (value == "*")
			{
				return 0;
			}

			if (value == null)
			{
				return 1;
			}

			return int.Parse(value);
		}

		/// <summary>
		/// An element with no Type has child content and so no simple XSD type.
		/// </summary>
		static string GetXsdDataType(XmlDomElement element)
		{
			if (element.Type != null)
			{
				return GetXsdDataType(element.Type);
			}

			return null;
		}

		/// <summary>
		/// An element without a Type becomes "*" plus the reference name, a reference to the class
		/// generated for that element.
		/// </summary>
		static string GetDotNetType(XmlDomElement element, string typeReference)
		{
			var xsdType = element.Type;

			if (xsdType == null)
			{
				return "*" + typeReference;
			}

			return GetDotNetType(xsdType);
		}

		static CodeClassProperty CreateProperty(XmlDom dom, XmlDomElementReference elementReference, IList<string> listOfSymbols)
		{
			XmlDomElement element = dom.GetElement(elementReference.Type);

            var names = new[]
            {
                new CodePropertyName
                {
                    Name = element.Name,
                    Constraints = new Constraint[0],
                    Namespace = CreateSchemaUri(dom.GetSchemaForType(elementReference.Type).Name),
                    DataType = GetXsdDataType(element),
                    DotNetType = GetDotNetType(element, elementReference.Type),
                }
            };

            string dotNetType = ResolveDotNetType(names);

            // Any bound other than exactly one makes the property an array. "*" parses to 0 and
            // "3" to 3, and both add "[]"; a missing MaxOccurs parses to 1 and keeps a single
            // value.
            if(ParseMaxOccurs(elementReference.MaxOccurs)!=1)
            {
                dotNetType += "[]";
            }

            // Required follows MinOccurs > 0, and element properties never get a default value.
            return new CodeClassProperty
            {
                Summary = "Gets or sets the content of the field '" + elementReference.Type + "'",
                Symbol = Extensions.CreateSymbol(elementReference.Type, listOfSymbols, CodeExtensions.ReservedPostfixes),
                Type = CodePropertyType.Element,
                DefaultValue = null,
                DotNetType = dotNetType,
                Required = elementReference.MinOccurs > 0,
                Names = names,
            };
		}	

		/// <summary>
		/// Flattens direct element references and then, recursively, each nested group into one
		/// list, so a class sees group members as its own properties. A group's Order, if
		/// specified, replaces the inherited one for its subtree. The same symbol list is used
		/// throughout, so all symbols are created against one class-wide scope.
		/// </summary>
		static IList<CodeClassProperty> CreateProperties(XmlDom dom, IEnumerable<XmlDomElementReference> elements, IEnumerable<XmlDomGroup> groups, IList<string> listOfSymbols, XmlDomOrder order)
		{
			List<CodeClassProperty> codeClassProperties = new List<CodeClassProperty>();

			if (elements != null)
			{
				foreach (XmlDomElementReference elementReference in elements)
				{
					codeClassProperties.Add(CreateProperty(dom, elementReference, listOfSymbols));
				}
			}

			if (groups != null)
			{
				foreach (XmlDomGroup group in groups)
				{
					codeClassProperties.AddRange(CreateProperties(dom, group.Elements, group.Groups, listOfSymbols, group.OrderSpecified ? group.Order : order));
				}
			}

			return codeClassProperties;
		}

		/// <summary>
		/// The class symbol is created in the document-wide list, and the property symbols go into
		/// a list seeded with that class symbol. Attribute properties come first, then element and
		/// group properties, then at most one text or open-content property.
		/// </summary>
		static CodeClass CreateClass(XmlDom dom, XmlDomElement element, IList<string> listOfSymbols)
		{
			List<CodeClassProperty> codeClassProperties = new List<CodeClassProperty>();

			var parentListOfClassSymbols = new List<string>();

            var className = Extensions.CreateSymbol(element.Name, listOfSymbols, null);
            parentListOfClassSymbols.Add(className);

            if (element.Attributes != null)
			{
				foreach (XmlDomAttributeReference attributeReference in element.Attributes)
				{
					codeClassProperties.Add(CreateProperty(dom, attributeReference, parentListOfClassSymbols));
				}
			}

			codeClassProperties.AddRange(CreateProperties(dom, element.Elements, element.Groups, parentListOfClassSymbols, element.Order));

			bool open;
			bool mixedContent;

			// Content and Model must hold a defined value here; Unspecified or any other value
			// throws.
			switch (element.Content)
			{
				case XmlDomContent.Complex:
				case XmlDomContent.Empty:
					mixedContent = false;
					break;
				case XmlDomContent.Mixed:
					mixedContent = true;
					break;
				default:
					throw new InvalidOperationException();
			}

			switch (element.Model)
			{
				case XmlDomModel.Closed:
					open = false;
					break;

				case XmlDomModel.Open:
					open = true;
					break;

				default:
					throw new InvalidOperationException();
			}

			// Mixed and closed adds a string[] Text property, mixed and open adds one XmlNode[]
			// Any property holding both text and extra elements, and open alone adds an XmlNode[]
			// Any property. Closed and not mixed adds nothing. The three tests exclude each other,
			// so at most one such property is added.
			if (mixedContent && !open)
			{
				codeClassProperties.Add(new CodeClassProperty
				{
					DotNetType = "string[]",
					Names = new CodePropertyName[0],
					DefaultValue = null,
					Required = false,
					Summary = "Holds the text elements contained.",
					Symbol = Extensions.CreateSymbol("Text", parentListOfClassSymbols, CodeExtensions.ReservedPostfixes),
					Type = CodePropertyType.Text,
				});
			}

			if (mixedContent & open)
			{
				codeClassProperties.Add(new CodeClassProperty
				{
					DotNetType = "XmlNode[]",
					Names = new CodePropertyName[0],
					DefaultValue = null,
					Required = false,
					Summary = "Holds the text elements contained and the elements of the open part of the XML model.",
					Symbol = Extensions.CreateSymbol("Any", parentListOfClassSymbols, CodeExtensions.ReservedPostfixes),
					Type = CodePropertyType.TextOrAnyElement,
				});
			}

			if (!mixedContent & open)
			{
				codeClassProperties.Add(new CodeClassProperty
				{
					DotNetType = "XmlNode[]",
					Names = new CodePropertyName[0],
					DefaultValue = null,
					Required = false,
					Summary = "Holds the elements of the open part of the XML model.",
					Symbol = Extensions.CreateSymbol("Any", parentListOfClassSymbols, CodeExtensions.ReservedPostfixes),
					Type = CodePropertyType.AnyElement,
				});
			}

			// Elements listed in CodeExtensions.RootClasses get a symbol made from the schema name
			// minus its last six characters plus "Root", so "OrderSchema" becomes "OrderRoot". A
			// schema name shorter than six characters makes Substring throw. The className symbol
			// was still created in listOfSymbols.
			return new CodeClass
			{
				Name = element.Name,
				Summary = "The document object model of element '" + element.Name + "' in namespace 'x-schema:" + dom.Name + ".xml'.",
                IsRoot = CodeExtensions.RootClasses.Contains(element.Name),
                Symbol = CodeExtensions.RootClasses.Contains(element.Name) ? dom.Name.Substring(0, dom.Name.Length - 6) + "Root" : className,
                Properties = codeClassProperties.ToArray(),
			};
		}

		/// <summary>
		/// Adds ".xml" only when missing, so "Books" and "Books.xml" both give
		/// "x-schema:Books.xml".
		/// </summary>
		static string CreateSchemaUri(string name)
		{
			if (!name.EndsWith(".xml"))
			{
				name += ".xml";
			}

			return "x-schema:" + name;
		}

		/// <summary>Convert a schema to a class program.</summary>
		public static CodeDom Convert(this XmlDom schema)
		{
			// Enums are built before classes with the same symbol list, so enum symbols are
			// created first and class symbols are created against them.
			List<CodeEnum> codeEnums = new List<CodeEnum>();

			List<string> listOfClassSymbols = new List<string>();

			if (schema.Attributes != null)
			{
				foreach (XmlDomAttribute attribute in schema.Attributes)
				{
					CodeEnum codeEnum = CreateEnum(schema, attribute, listOfClassSymbols);

					if (codeEnum == null)
					{
						continue;
					}

					codeEnums.Add(codeEnum);
				}
			}

			IList<CodeNamespace> namespaces = new List<CodeNamespace>();

			// Entries with an empty prefix are skipped, so only prefixed namespaces are listed.
			foreach (XmlQualifiedName xmlQualifiedName in schema.Namespaces.ToArray())
			{
				if (xmlQualifiedName.Name == string.Empty)
				{
					continue;
				}

				namespaces.Add(new CodeNamespace
				{
					Prefix = xmlQualifiedName.Name,
					Schema = xmlQualifiedName.Namespace,
				});
			}

			List<CodeClass> codeClasses = new List<CodeClass>();

			if (schema.Elements != null)
			{
				foreach (XmlDomElement element in schema.Elements)
				{
					codeClasses.Add(CreateClass(schema, element, listOfClassSymbols));
				}
			}

			var name = CreateSchemaUri(schema.Name);

			return new CodeDom
			{
				Name = name,
				Summary = "The document object model of namespace '" + name + "'.",
				Symbol = Extensions.GetNamespace(name),
				Enums = codeEnums.ToArray(),
				Classes = codeClasses.ToArray(),
				Namespaces = namespaces.ToArray(),
			};
		}

        /// <summary>Resolves the attribute of the schema referenced by a given name.</summary>
        public static XmlDomAttribute GetAttribute(this XmlDom dom, string name)
        {
            // The prefix of the name picks the schema, and the local part is matched by exact
            // name; no match throws.
            XmlDom schema = GetSchema(dom, Extensions.GetPrefix(name));

            string localName = Extensions.GetLocalName(name);

            foreach (XmlDomAttribute attribute in schema.Attributes)
            {
                if (attribute.Name == localName)
                {
                    return attribute;
                }
            }

            throw new InvalidOperationException();
        }

        /// <summary>Resolves the element of the schema referenced by a given name.</summary>
        public static XmlDomElement GetElement(this XmlDom dom, string name)
        {
            // Works like GetAttribute, but returns null when no element has the local name.
            XmlDom schema = GetSchema(dom, Extensions.GetPrefix(name));

            string localName = Extensions.GetLocalName(name);

            foreach (XmlDomElement element in schema.Elements)
            {
                if (element.Name == localName)
                {
                    return element;
                }
            }

            return null;
        }

        /// <summary>Resolves the schema referenced by a given prefix.</summary>
        public static XmlDom GetSchema(this XmlDom dom, string prefix)
        {
            // An empty or missing prefix means the name belongs to this schema itself.
            if (string.IsNullOrEmpty(prefix))
            {
                return dom;
            }

            XmlDom schemaReference = null;

            // The prefix must be declared exactly once: a second match or no match throws. The
            // schema is fetched by its namespace string through Extensions.GetXml.
            foreach (XmlQualifiedName xmlQualifiedName in dom.Namespaces.ToArray())
            {
                if (xmlQualifiedName.Name == prefix)
                {
                    if (schemaReference != null)
                    {
                        throw new InvalidOperationException();
                    }

                    schemaReference = Extensions.GetXml(xmlQualifiedName.Namespace);
                }
            }

            if (schemaReference == null)
            {
                throw new InvalidOperationException();
            }

            return schemaReference;
        }
        
        /// <summary>Validates a given schema by checking for structural errors.</summary>
        public static void Validate(this XmlDom schema)
        {
            // Throws InvalidOperationException at the first problem found; nothing is collected.
            if (string.IsNullOrEmpty(schema.Name))
            {
                throw new InvalidOperationException();
            }

            if (schema.Attributes != null)
            {
                foreach (XmlDomAttribute attribute in schema.Attributes)
                {
                    if (string.IsNullOrEmpty(attribute.Name))
                    {
                        throw new InvalidOperationException();
                    }

                    if (string.IsNullOrEmpty(attribute.Type))
                    {
                        throw new InvalidOperationException();
                    }

                    // The type must be known to LookUpTable, or the indexer throws. Values must be
                    // present exactly when the type is enumeration: a non-null entry with Values,
                    // or a null entry without them, throws.
                    if ((LookUpTable[attribute.Type] != null) ^ (attribute.Values == null))
                    {
                        throw new InvalidOperationException();
                    }
                }
            }

            if (schema.Elements != null)
            {
                foreach (XmlDomElement element in schema.Elements)
                {
                    // A Specified flag must not be paired with the Unspecified value.
                    if (element.ContentSpecified && element.Content == XmlDomContent.Unspecified)
                    {
                        throw new InvalidOperationException();
                    }

                    if (element.ModelSpecified && element.Model == XmlDomModel.Unspecified)
                    {
                        throw new InvalidOperationException();
                    }

                    if (element.OrderSpecified && element.Order == XmlDomOrder.Unspecified)
                    {
                        throw new InvalidOperationException();
                    }

                    // Each attribute reference must resolve, since GetAttribute throws for unknown
                    // names. Element references are resolved too, but GetElement throws only when
                    // the prefix fails and returns null for an unknown local name.
                    if (element.Attributes != null)
                    {
                        foreach (XmlDomAttributeReference attributeReference in element.Attributes)
                        {
                            schema.GetAttribute(attributeReference.Type);
                        }
                    }

                    int count = 0;

                    if (element.Elements != null)
                    {
                        foreach (XmlDomElementReference elementReference in element.Elements)
                        {
                            schema.GetElement(elementReference.Type);
                        }

                        count = element.Elements.Length;
                    }

                    // Only direct element references are counted; groups are not. An element with
                    // a simple Type cannot also have child elements.
                    if ((element.Type != null) && (count != 0))
                    {
                        throw new InvalidOperationException();
                    }

                    // Order One is allowed only with a Closed model, and Empty content must not
                    // list child elements.
                    if ((element.Order == XmlDomOrder.One) && (element.Model != XmlDomModel.Closed))
                    {
                        throw new InvalidOperationException();
                    }

                    if ((element.Content == XmlDomContent.Empty) && (count != 0))
                    {
                        throw new InvalidOperationException();
                    }
                }
            }
        }
    }
}
