/*
 * Converts a deserialized XSD schema into the CodeDom model. Convert walks each top-level element;
 * an inline complex type goes through the complexType and sequence overloads, which build one
 * CodeClass. That class's properties come from child elements, nested sequences and choices, and
 * child elements defined inline recurse into further classes. The lists of classes, enums, class
 * names and property names are passed down and filled in place. Schema features outside this
 * subset throw InvalidOperationException. Built-in XML Schema types map to .NET names, and other
 * types keep their qualified name behind a '*' marker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using BelneVel.RuntimeTools.FdtDomGenerator.Constraints;
using BelneVel.RuntimeTools.FdtDomGenerator.Doms;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Extensions {
    static class XsdExtensions {
        /// <summary>
        /// C# value-type keywords. Any name not listed counts as nullable, including arrays such as
        /// 'int[]' and '*'-marked schema types.
        /// </summary>
        private static List<string> NonNullables = new List<string>(new string[] { "long", "ulong", "int", "uint", "short", "ushort", "byte", "sbyte", "decimal", "float", "double", "bool" });

        /// <summary>
        /// Matches the exact keyword, so 'Int32' or 'int?' count as nullable.
        /// </summary>
        private static bool IsNullable(string dotNetType) {
            return !NonNullables.Contains(dotNetType);
        }

        /// <summary>
        /// Appends '[]' unless maxOccurs parses to exactly 1. An absent maxOccurs gives a scalar,
        /// while 'unbounded' (0), '0' or '5' give an array. A '*'-marked schema type passes through
        /// unchanged, so '*tns:Item' with 'unbounded' becomes '*tns:Item[]'. A built-in type name
        /// goes through the XSD-to-.NET mapping first.
        /// </summary>
        private static string GetDotNetTypeForXsdType(string xsdType, string maxOccurs) {
            string arrayPostfix = ParseMaxOccurs(maxOccurs) == 1 ? string.Empty: "[]";
            if (xsdType.StartsWith("*")) {
                return xsdType + arrayPostfix;
            }
            return xsdType.GetDotNetTypeForXsdType() + arrayPostfix;
        }

        /// <summary>
        /// Returns null for '*'-marked schema types, which have no XSD data type of their own.
        /// Otherwise it asks CodeExtensions for the default XSD type of the .NET type, passing any
        /// '[]' suffix along.
        /// </summary>
        private static string GetDataType(string dotNetType) {
            if (dotNetType.StartsWith("*")) {
                return null;
            }
            return CodeExtensions.GetDefaultXsdTypeForDotNetType(dotNetType);
        }

        /// <summary>
        /// An unprefixed name resolves to the target namespace, which may be null. A prefixed name
        /// is looked up among the schema's declared prefixes, so 'xs:int' returns whatever URI 'xs'
        /// was declared with. An undeclared prefix throws.
        /// </summary>
        private static string GetNamespace(XsdDom schema, string fullName) {
            string prefix = fullName.GetPrefix();
            if (prefix == null) {
                return schema.TargetNamespace;
            }
            foreach (XmlQualifiedName nameSpace in schema.Namespaces.ToArray()) {
                if (nameSpace.Name == prefix) {
                    return nameSpace.Namespace;
                }
            }
            throw new InvalidOperationException();
        }

        /// <summary>
        /// A type in the XML Schema namespace returns its local name, so 'xs:int' gives 'int'. Any
        /// other type keeps its full name with a '*' marker, so 'tns:Address' gives '*tns:Address',
        /// which later helpers treat as a reference to a schema type.
        /// </summary>
        private static string GetType(XsdDom schema, string name) {
            string namespaceName = GetNamespace(schema, name);
            if (namespaceName == "http://www.w3.org/2001/XMLSchema") {
                return name.GetLocalName();
            }
            else {
                return "*" + name;
            }
        }

        /// <summary>
        /// With no documentation the default is returned. A single entry's content is used whatever
        /// its language. With several entries, the last one whose Language is 'xml:en' wins;
        /// failing that, the first non-null content is used. For example, [de, xml:en, fr] yields
        /// the xml:en text, and [de, fr] yields the de text.
        /// </summary>
        private static string ToSummary(this XsdAnnotation annotation, string defaultValue) {
            if (annotation == null) {
                return defaultValue;
            }
            if (annotation.Documentation == null) {
                return defaultValue;
            }
            if (annotation.Documentation.Length == 0) {
                return defaultValue;
            }
            if (annotation.Documentation.Length == 1) {
                return annotation.Documentation[0].Content;
            }
            string summary = null;
            foreach (XsdDocumentation documentation in annotation.Documentation) {
                if (documentation.Language == "xml:en") {
                    summary = documentation.Content;
                }
                else {
                    if (summary == null) {
                        summary = documentation.Content;
                    }
                }
            }
            return summary;
        }

        /// <summary>
        /// A null array gives the default, but an empty array gives null, and a single annotation
        /// is summarized with no fallback at all. With several annotations, each non-null summary
        /// is wrapped in &lt;P&gt;…&lt;/P&gt; and the pieces are joined. If none has text, the
        /// result is the empty string.
        /// </summary>
        private static string ToSummary(this XsdAnnotation[] annotations, string defaultValue) {
            if (annotations == null) {
                return defaultValue;
            }
            if (annotations.Length == 0) {
                return null;
            }
            if (annotations.Length == 1) {
                return annotations[0].ToSummary(null);
            }
            StringBuilder builder = new StringBuilder();
            foreach(XsdAnnotation annotation in annotations) {
                string temp = annotation.ToSummary(null);
                if (temp != null) {
                    builder.Append("<P>");
                    builder.Append(temp);
                    builder.Append("</P>");
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Both checks are needed: an explicit abstract='false' leaves Abstract false but still
        /// sets AbstractSpecified.
        /// </summary>
        private static void Validate(AXsdSimpleContent simpleContent) {
            if (simpleContent.Abstract) {
                throw new InvalidOperationException();
            }
            if (simpleContent.AbstractSpecified) {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Turns a complex type into a class by handing its sequence to the sequence overload.
        /// Exactly one of name and complexType.Name must be set: an anonymous type takes the
        /// enclosing element's name, and a named type uses its own. The type's annotation takes
        /// precedence over the element's. The mixed attribute must be absent, and any content other
        /// than a sequence throws.
        /// </summary>
        private static void Create(this XsdComplexType complexType, XsdDom schema, List<CodeClass> classes, List<CodeEnum> enums, string name, XsdAnnotation annotation, List<string> classNames) {
            Validate(complexType);
            annotation = complexType.Annotation ?? annotation;
            if (complexType.MixedSpecified) {
                throw new InvalidOperationException();
            }
            if (complexType.Mixed) {
                throw new InvalidOperationException();
            }
            if (name == null) {
                if (complexType.Name == null) {
                    throw new InvalidOperationException();
                }
                name = complexType.Name;
            }
            else {
                if (complexType.Name != null) {
                    throw new InvalidOperationException();
                }
            }
            if (complexType.ContentChoice == XsdContentChoice.Sequence) {
                ((XsdSequence)complexType.Content).Create(schema, classes, enums, name, annotation, classNames);
            }
            else {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Builds one CodeClass from a type's top-level sequence, whose minOccurs and maxOccurs
        /// must be absent. The class symbol is created first and put into propertyNames before any
        /// property symbol is made from that list. Children add properties in document order. A
        /// child element without a type attribute also yields its own class, which is added to
        /// classes before this one, so nested classes precede their parent in the output.
        /// </summary>
        private static void Create(this XsdSequence sequence, XsdDom schema, List<CodeClass> classes, List<CodeEnum> enums, string name, XsdAnnotation annotation, List<string> classNames) {
            annotation = sequence.Annotation ?? annotation;
            if (sequence.MinOccursSpecified) {
                throw new InvalidOperationException();
            }
            if (sequence.MinOccurs != 0) {
                throw new InvalidOperationException();
            }
            if (sequence.MaxOccurs != null) {
                throw new InvalidOperationException();
            }
            if (name == null) {
                throw new InvalidOperationException();
            }
            List<CodeClassProperty> properties = new List<CodeClassProperty>();
            string symbol = name.CreateSymbol(classNames, null);
            List<string> propertyNames = new List<string>();
            propertyNames.Add(symbol);
            // Content and ContentChoice are parallel arrays filled by XmlSerializer, so index i of
            // one describes index i of the other.
            for (int i = 0, count = sequence.ContentChoice.Length; i < count; i++) {
                switch (sequence.ContentChoice[i]) {
                case XsdContentChoice.Sequence:
                    ((XsdSequence)sequence.Content[i]).Create(schema, properties, propertyNames, classes, enums, classNames);
                    break;
                case XsdContentChoice.Choice:
                    ((XsdChoice)sequence.Content[i]).Create(schema, properties, propertyNames, classes, enums, classNames);
                    break;
                case XsdContentChoice.Element:
                    XsdElement element = (XsdElement)sequence.Content[i];
                    element.Create(schema, properties, propertyNames);
                    // A typeless element is defined inline, so besides its property it gets a
                    // class of its own. Its property type comes from its name: element 'Address'
                    // outside the XML Schema namespace gives '*Address'.
                    if (element.Type == null) {
                        element.Create(schema, classes, enums, classNames);
                    }
                    break;
                default:
                    throw new InvalidOperationException();
                }
            }
            // The annotation used is the first non-null one among sequence, complex type and
            // element. The generated text applies only when that one has no documentation entries.
            classes.Add(new CodeClass() { Name = name, Summary = annotation.ToSummary("The document object model of element '" + name + "'"), Properties = properties.ToArray(), Symbol = symbol });
        }

        /// <summary>
        /// Only plain element alternatives are accepted; a choice that also contains a sequence
        /// throws NotImplementedException at its first element. The alternatives' names make one
        /// property.
        /// </summary>
        private static void Create(this XsdChoice choice, XsdDom schema, List<CodeClassProperty> properties, List<string> propertyNames, List<CodeClass> classes, List<CodeEnum> enums, List<string> classNames) {
            // The first loop looks for a sequence branch anywhere, so that an element branch
            // placed before it still throws NotImplementedException. A sequence branch that comes
            // before every element throws InvalidOperationException in the second loop instead.
            List<CodePropertyName> names = new List<CodePropertyName>();
            int count = choice.ContentChoice.Length;
            bool isSequence = false;
            for (int i = 0; i < count; i++) {
                if (choice.ContentChoice[i] == XsdContentChoice.Sequence) {
                    isSequence = true;
                    break;
                }
            }
            for (int i = 0; i < count; i++) {
                if (choice.ContentChoice[i] == XsdContentChoice.Element) {
                    XsdElement element = (XsdElement)choice.Content[i];
                    if (isSequence) {
                        throw new NotImplementedException();
                    }
                    element.Create(schema, names, classes, enums, classNames);
                }
                else {
                    throw new InvalidOperationException();
                }
            }
            // All alternatives share one object-typed property whose symbol is built from 'Item'
            // against the class's existing names. Alternatives 'A' and 'B' produce the summary
            // "…fields 'A', 'B'". The property is required unless minOccurs is given and is not
            // above 0.
            properties.Add(new CodeClassProperty() {
                Summary = "Gets or sets the content of one of the fields '" + string.Join("', '", names.ConvertAll(n => n.Name)) + "'",
                Symbol = "Item".CreateSymbol(propertyNames, CodeExtensions.ReservedPostfixes),
                Type = CodePropertyType.Element,
                Names = names.ToArray(),
                DefaultValue = null,
                DotNetType = "object",
                Required = !choice.MinOccursSpecified || choice.MinOccurs > 0
            });
        }

        /// <summary>
        /// Adds a name entry for one choice alternative. The element needs a name and a type
        /// attribute, and must have no default, no identity constraints, no reference or
        /// substitution group, and neither minOccurs nor maxOccurs. The entry carries the element's
        /// name and namespace, with DataType and DotNetType left null.
        /// </summary>
        private static void Create(this XsdElement element, XsdDom schema, List<CodePropertyName> names, List<CodeClass> classes, List<CodeEnum> enums, List<string> classNames) {
            Validate(element);
            if (element.Default != null) {
                throw new InvalidOperationException();
            }
            if (element.Name == null) {
                throw new InvalidOperationException();
            }
            if (element.Key != null) {
                throw new InvalidOperationException();
            }
            if (element.KeyRef != null) {
                throw new InvalidOperationException();
            }
            if (element.MaxOccurs != null) {
                throw new InvalidOperationException();
            }
            if (element.MinOccurs != 0) {
                throw new InvalidOperationException();
            }
            if (element.MinOccursSpecified) {
                throw new InvalidOperationException();
            }
            if (element.Reference != null) {
                throw new InvalidOperationException();
            }
            if (element.SubstitutionGroup != 0) {
                throw new InvalidOperationException();
            }
            if (element.SubstitutionGroupSpecified) {
                throw new InvalidOperationException();
            }
            if (element.Type == null) {
                throw new InvalidOperationException();
            }
            if (element.Unique != null) {
                throw new InvalidOperationException();
            }
            string type = GetType(schema, element.Type ?? element.Name);
            string dotNetType = GetDotNetTypeForXsdType(type, element.MaxOccurs);
            names.Add(new CodePropertyName() {
                Namespace = GetNamespace(schema, element.Name),
                Name = element.Name,
                Constraints = new Constraint[] { },
                DataType = null,
                DotNetType = null
            });
        }

        /// <summary>
        /// Nested sequences may contain only elements; each adds its property to the enclosing
        /// class, as the elements of the enclosing sequence do.
        /// </summary>
        private static void Create(this XsdSequence sequence, XsdDom schema, List<CodeClassProperty> properties, List<string> propertyNames, List<CodeClass> classes, List<CodeEnum> enums, List<string> classNames) {
            // Unlike the outer sequence, no minOccurs or maxOccurs checks run here, and any choice
            // or further sequence inside throws.
            for (int i = 0, count = sequence.ContentChoice.Length; i < count; i++) {
                if (sequence.ContentChoice[i] != XsdContentChoice.Element) {
                    throw new InvalidOperationException();
                }
                XsdElement element = (XsdElement)sequence.Content[i];
                element.Create(schema, properties, propertyNames);
                if (element.Type == null) {
                    element.Create(schema, classes, enums, classNames);
                }
            }
        }

        /// <summary>
        /// Adds one property for a sequence child. An element with neither inline content nor a
        /// type attribute is skipped silently. Unlike the choice path, minOccurs and maxOccurs are
        /// allowed: maxOccurs can make the type an array, and minOccurs decides Required. For
        /// example, type 'xs:string' with maxOccurs 'unbounded' and minOccurs 0 gives the mapped
        /// .NET type plus '[]', not required.
        /// </summary>
        private static void Create(this XsdElement element, XsdDom schema, List<CodeClassProperty> properties, List<string> propertyNames) {
            Validate(element);
            if (element.Content == null && element.Type == null) {
                return;
            }
            if (element.Key != null) {
                throw new InvalidOperationException();
            }
            if (element.KeyRef != null) {
                throw new InvalidOperationException();
            }
            if (element.Name == null) {
                throw new InvalidOperationException();
            }
            if (element.Reference != null) {
                throw new InvalidOperationException();
            }
            if (element.SubstitutionGroup != 0) {
                throw new InvalidOperationException();
            }
            if (element.SubstitutionGroupSpecified) {
                throw new InvalidOperationException();
            }
            if (element.Unique != null) {
                throw new InvalidOperationException();
            }
            // When the type attribute is missing, the element name is resolved as the type,
            // usually yielding a '*'-marked schema reference.
            string type = GetType(schema, element.Type ?? element.Name);
            string dotNetType = GetDotNetTypeForXsdType(type, element.MaxOccurs);
            properties.Add(new CodeClassProperty() {
                Summary = element.Annotation.ToSummary("Gets or sets the content of the field '" + element.Name + "'"),
                Symbol = element.Name.CreateSymbol(propertyNames, CodeExtensions.ReservedPostfixes),
                Type = CodePropertyType.Element,
                Names = new CodePropertyName[] {
                        new CodePropertyName() {
                            // The property name entry uses the name of the element, not of the
                            // type.
                            Name = element.Name,
                            Namespace = GetNamespace(schema, element.Name),
                            Constraints = new Constraint[] { },
                            DataType = GetDataType(dotNetType),
                            DotNetType = dotNetType
                        }
                    },
                DefaultValue = null,
                DotNetType = dotNetType,
                Required = !element.MinOccursSpecified || element.MinOccurs > 0
            });
        }

        /// <summary>
        /// Maps maxOccurs text to a count: absent gives 1, 'unbounded' gives 0, and anything else
        /// goes through int.Parse, which throws on non-numeric text. Only 1 counts as single, so
        /// '0' and 'unbounded' both produce arrays.
        /// </summary>
        private static int ParseMaxOccurs(string value) {
            if (value == null) {
                return 1;
            }
            if (value == "unbounded") {
                return 0;
            }
            return int.Parse(value);
        }

        /// <summary>
        /// Creates the class for an element whose type is defined inline, so the element must have
        /// no type attribute. An inline complex type becomes a class named after the element, and
        /// an inline simple type produces nothing. An element with no content child only prints a
        /// warning to standard error and is skipped.
        /// </summary>
        private static void Create(this XsdElement element, XsdDom schema, List<CodeClass> classes, List<CodeEnum> enums, List<string> classNames) {
            Validate(element);
            if (element.Default != null) {
                throw new InvalidOperationException();
            }
            if (element.Key != null) {
                throw new InvalidOperationException();
            }
            if (element.KeyRef != null) {
                throw new InvalidOperationException();
            }
            if (element.Name == null) {
                throw new InvalidOperationException();
            }
            if (element.Reference != null) {
                throw new InvalidOperationException();
            }
            if (element.SubstitutionGroup != 0) {
                throw new InvalidOperationException();
            }
            if (element.SubstitutionGroupSpecified) {
                throw new InvalidOperationException();
            }
            if (element.Type != null) {
                throw new InvalidOperationException();
            }
            if (element.Unique != null) {
                throw new InvalidOperationException();
            }
            switch (element.ContentChoice) {
            case XsdContentChoice.Unknown:
                Console.Error.WriteLine("Warning. Undefined type for element '" + element.Name + "'. Element is skipped.");
                break;
            case XsdContentChoice.ComplexType:
                ((XsdComplexType)element.Content).Create(schema, classes, enums, element.Name, element.Annotation, classNames);
                break;
            case XsdContentChoice.SimpleType:
                break;
            default:
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Builds the CodeDom for a whole schema. Every top-level element must define its type
        /// inline, or the element overload throws. Without a target namespace, the file name minus
        /// its extension feeds the summary and symbol, so 'C:\x\device.xsd' gives 'device', while
        /// Name stays null.
        /// </summary>
        public static CodeDom Convert(this XsdDom schema, string filename) {
            filename = Path.GetFileNameWithoutExtension(filename);
            List<CodeNamespace> nameSpaces = new List<CodeNamespace>();
            List<CodeEnum> enums = new List<CodeEnum>();
            List<CodeClass> classes = new List<CodeClass>();
            string targetNamespace = schema.TargetNamespace ?? filename;
            // Only prefixed declarations are kept. The default declaration with an empty prefix is
            // dropped, and so is the XML Schema namespace, whose types become .NET names rather
            // than references.
            foreach (XmlQualifiedName nameSpace in schema.Namespaces.ToArray()) {
                if (nameSpace.Name != string.Empty) {
                    if (nameSpace.Namespace != "http://www.w3.org/2001/XMLSchema") {
                        nameSpaces.Add(new CodeNamespace() { 
                            Prefix = nameSpace.Name, 
                            Schema = nameSpace.Namespace 
                        });
                    }
                }
            }
            List<string> classNames = new List<string>();
            foreach (XsdElement element in schema.Element) {
                element.Create(schema, classes, enums, classNames);
            }
            // These checks run only after every element is converted, so warnings for skipped
            // elements may already be printed when one of them throws.
            if (schema.Attribute != null) {
                throw new InvalidOperationException();
            }
            if (schema.AttributeGroup != null) {
                throw new InvalidOperationException();
            }
            if (schema.Group != null) {
                throw new InvalidOperationException();
            }
            if (schema.Import != null) {
                throw new InvalidOperationException();
            }
            if (schema.Include != null) {
                throw new InvalidOperationException();
            }
            return new CodeDom() { 
                Name = schema.TargetNamespace,
                Summary = schema.Annotation.ToSummary("The document object model of namespace '" + targetNamespace + ".xsd'."), 
                Namespaces = nameSpaces.ToArray(),
                Classes = classes.ToArray(),
                Enums = enums.ToArray(),
                Symbol = targetNamespace.GetNamespace()
            };
        }

        public static void Validate(this XsdDom schema) {
        }
    }
}
