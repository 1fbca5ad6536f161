using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using BelneVel.RuntimeTools.FdtDomGenerator.Constraints;
using BelneVel.RuntimeTools.FdtDomGenerator.Doms;

namespace BelneVel.RuntimeTools.FdtDomGenerator.Extensions
{
    internal static class CodeExtensions
    {
        private static IDictionary<string, string> DefaultXsdDataType = new Dictionary<string, string>();

        private static readonly IDictionary<string, string> DotNetTypes = new Dictionary<string, string>();

        public static readonly string[] ReservedPostfixes = { "Specified", "Choice" };

        static CodeExtensions()
        {
            DotNetTypes.Add("*guid", "Guid");
            DotNetTypes.Add("*boolean", "bool");

            DotNetTypes.Add("anyURI", "string");
            DotNetTypes.Add("base64Binary", "byte[]");
            DotNetTypes.Add("boolean", "bool");
            DotNetTypes.Add("byte", "sbyte");
            DotNetTypes.Add("date", "DateTime");
            DotNetTypes.Add("dateTime", "DateTime");
            DotNetTypes.Add("decimal", "decimal");
            DotNetTypes.Add("double", "double"); 
            DotNetTypes.Add("ENTITY", "string");
            DotNetTypes.Add("ENTITIES", "string");
            DotNetTypes.Add("float", "float");
            DotNetTypes.Add("gDay", "string");
            DotNetTypes.Add("gMonth", "string");
            DotNetTypes.Add("gMonthDay", "string");
            DotNetTypes.Add("gYear", "string");
            DotNetTypes.Add("gYearMonth", "string");
            DotNetTypes.Add("hexBinary", "byte[]");
            DotNetTypes.Add("ID", "string");
            DotNetTypes.Add("IDREF", "string");
            DotNetTypes.Add("IDREFS", "string");
            DotNetTypes.Add("int", "int");
            DotNetTypes.Add("language", "string");
            DotNetTypes.Add("long", "long");
            DotNetTypes.Add("Name", "string");
            DotNetTypes.Add("NCName", "string");
            DotNetTypes.Add("negativeInteger", "string");
            DotNetTypes.Add("NMTOKEN", "string");
            DotNetTypes.Add("NMTOKENS", "string");
            DotNetTypes.Add("normalizedString", "string");
            DotNetTypes.Add("nonNegativeInteger", "string");
            DotNetTypes.Add("nonPositiveInteger", "string");
            DotNetTypes.Add("NOTATION", "string");
            DotNetTypes.Add("positiveInteger", "string");
            DotNetTypes.Add("QName", "XmlQualifiedName");
            DotNetTypes.Add("duration", "string");
            DotNetTypes.Add("string", "string");
            DotNetTypes.Add("short", "short");
            DotNetTypes.Add("time", "DateTime");
            DotNetTypes.Add("token", "string");
            DotNetTypes.Add("unsignedByte", "byte");
            DotNetTypes.Add("unsignedInt", "uint");
            DotNetTypes.Add("unsignedLong", "ulong");
            DotNetTypes.Add("unsignedShort", "ushort");

            DefaultXsdDataType.Add("bool", "bool");
            DefaultXsdDataType.Add("byte", "unsignedByte");
            DefaultXsdDataType.Add("byte[]", null);
            DefaultXsdDataType.Add("DateTime", "dateTime");
            DefaultXsdDataType.Add("decimal", "decimal");
            DefaultXsdDataType.Add("float", "float");
            DefaultXsdDataType.Add("Guid", "string");
            DefaultXsdDataType.Add("int", "int");
            DefaultXsdDataType.Add("long", "long");
            DefaultXsdDataType.Add("sbyte", "byte");
            DefaultXsdDataType.Add("short", "short");
            DefaultXsdDataType.Add("string", "string");
            DefaultXsdDataType.Add("uint", "unsignedInt");
            DefaultXsdDataType.Add("ulong", "unsignedLong");
            DefaultXsdDataType.Add("ushort", "unsignedShort");
        }

        public static string GetDefaultXsdTypeForDotNetType(string dotNetType)
        {
            return DefaultXsdDataType[dotNetType];
        }

        public static string GetDotNetTypeForXsdType(this string xsdType)
        {
            return DotNetTypes[xsdType];
        }

        public static string GetClassName(this CodeDom dom, string name)
        {
            string postFix;

            if (name.EndsWith("[]"))
            {
                postFix = "[]";
                name = name.Substring(0, name.Length - 2);
            }
            else
                postFix = string.Empty;

            // first regular classes

            foreach (CodeClass codeClass in dom.Classes)
                if (codeClass.Name == name)
                    return codeClass.Symbol + postFix;

            // then enums

            foreach (CodeEnum codeEnum in dom.Enums)
                if (codeEnum.Name == name)
                    return codeEnum.Symbol + postFix;

            // for all others we simply prefix with two "_" and hope for the best ;-)

            return "__" + name;
        }

        public static FileStream CreateFile(this CodeDom dom, DirectoryInfo outputDirectoryInfo)
        {
            return new FileStream(Path.Combine(outputDirectoryInfo.FullName, dom.Symbol + ".cs"), FileMode.Create);
        }

        private static readonly List<string> NamespaceReferences = new List<string>
        {
            "System",
            "System.CodeDom.Compiler",
            "System.Collections.ObjectModel",
            "System.Collections.Generic",
            "System.ComponentModel",
            "System.Globalization",
            "System.Xml",
            "System.Xml.Schema",
            "System.Xml.Serialization",
            "System.Diagnostics.CodeAnalysis"
        };

        public static void Write(this CodeDom dom, CodeWriter writer)
        {
            // local namespace

            writer.WriteComment(dom.Summary);
            writer.WriteLine("namespace " + dom.Symbol);
            writer.OpenBlock();
            writer.WriteLine("// ReSharper disable RedundantThisQualifier");
            writer.WriteLine("// ReSharper disable RedundantNameQualifier");
            writer.WriteLine("// ReSharper disable RedundantUsingDirective");

            // namespace references

            NamespaceReferences.Sort();

            foreach (string namespaceReference in NamespaceReferences)
                writer.WriteLine("using " + namespaceReference + ";");

            // enums first

            foreach (CodeEnum codeEnum in dom.Enums)
                Write(dom, codeEnum, writer);

            // and all types

            foreach (CodeClass codeClass in dom.Classes)
                Write(dom, codeClass, writer);

            // enumeration helper at the end

            WriteEnumHelper(dom, writer);

            // done

            writer.CloseBlock();
        }

        private static void WriteEnumHelper(this CodeDom dom, CodeWriter writer)
        {
            // nothing to do if no enums defined

            if (dom.Enums.Length == 0)
                return;

            writer.WriteLine();
            writer.WriteSuppressClass();
            writer.WriteLine("internal static class EnumerationHelper");
            writer.OpenBlock();
            writer.WriteLine();

            foreach (CodeEnum codeEnum in dom.Enums)
            {
                // helper from string to enumeration type
                writer.WriteLine("internal static " + codeEnum.Symbol + " Parse" + codeEnum.Symbol + "(string value)");
                writer.OpenBlock();
                writer.WriteLine("switch (value)");
                writer.OpenBlock();

                foreach (CodeEnumValue codeValue in codeEnum.Values)
                {
                    if (string.IsNullOrEmpty(codeValue.Name))
                        continue;

                    writer.WriteLine("case \"" + codeValue.Name + "\":");
                    writer.WriteLine("   return " + codeEnum.Symbol + "." + codeValue.Symbol + ";");
                }

                writer.WriteLine("default:");
                writer.WriteLine("   throw new InvalidOperationException(value + \" is invalid for " + codeEnum.Symbol + "\");");
                writer.CloseBlock();
                writer.CloseBlock();
                writer.WriteLine();

                // helper from enum type to string
                writer.WriteLine("internal static string ToString(this " + codeEnum.Symbol + " value)");
                writer.OpenBlock();
                writer.WriteLine("switch (value)");
                writer.OpenBlock();

                foreach (CodeEnumValue codeValue in codeEnum.Values)
                {
                    if (string.IsNullOrEmpty(codeValue.Name))
                        continue;

                    writer.WriteLine("case " + codeEnum.Symbol + "." + codeValue.Symbol + ":");
                    writer.WriteLine("   return \"" + codeValue.Name + "\";");
                }

                writer.WriteLine("default:");
                writer.WriteLine("   throw new InvalidOperationException(value + \" is invalid fo " + codeEnum.Symbol + "\");");
                writer.CloseBlock();
                writer.CloseBlock();
                writer.WriteLine();
            }

            // done

            writer.CloseBlock();
        }

        private static void Write(CodeDom dom, CodeEnum codeEnum, CodeWriter writer)
        {
            writer.WriteLine();
            writer.WriteSummary(codeEnum.Summary);
            WriteClassAttributes(dom, codeEnum.Name, writer);
            writer.WriteSuppressEnum();
            writer.WriteLine("public enum " + codeEnum.Symbol);
            writer.OpenBlock();

            int count = codeEnum.Values.Length;
            int number = 1;
            foreach (CodeEnumValue codeEnumValue in codeEnum.Values)
            {
                writer.WriteSummary(codeEnumValue.Summary);
                writer.WriteSuppressEnumValue();
                writer.WriteLine(codeEnumValue.Symbol + (number++ == count ? "" : ","));
                writer.WriteLine();
            }

            writer.CloseBlock();
        }

        private static CodeDom GetNamespace(this CodeDom dom, string prefix)
        {
            foreach (CodeNamespace codeNamespace in dom.Namespaces)
                if (codeNamespace.Prefix == prefix)
                    return Extensions.GetCode(codeNamespace.Schema);

            throw new InvalidOperationException();
        }

        private static CodeDom GetDomForClass(this CodeDom dom, string name)
        {
            int index = name.LastIndexOf('.');

            if (index > 0)
            {
                CodeDom retVal = null;

                foreach (CodeNamespace p in dom.Namespaces)
                {
                    if (p.Schema == "urn:schemas-microsoft-com:datatypes")
                        continue;

                    CodeDom childDom = Extensions.GetCode(p.Schema);

                    if (childDom.Symbol == name.Substring(0, index))
                        retVal = childDom;
                }

                if (retVal == null)
                    throw new InvalidOperationException();

                return retVal;
            }

            return dom;
        }

        public static CodeEnum GetEnum(this CodeDom dom, string name)
        {
            CodeDom realDom = GetDomForClass(dom, name);

            name = name.Substring(name.LastIndexOf('.') + 1);

            foreach (CodeEnum codeEnum in realDom.Enums)
                if (codeEnum.Name == name)
                    return codeEnum;

            return null;
        }

        public static CodeClass GetClass(this CodeDom dom, string name)
        {
            CodeDom realDom = GetDomForClass(dom, name);

            name = name.Substring(name.LastIndexOf('.') + 1);

            foreach (CodeClass codeClass in realDom.Classes)
                if (codeClass.IsRoot && codeClass.Symbol == name ||
                    !codeClass.IsRoot && codeClass.Name == name)
                    return codeClass;

            return null;
        }

        public static CodeClass GetClass(this IEnumerable<CodeDom> doms, string name)
        {
            foreach (CodeDom dom in doms)
                foreach (CodeClass codeClass in dom.Classes)
                    if (codeClass.Name == name)
                        return codeClass;

            return null;
        }

        public static readonly string[] RootClasses = { "FDT", "LANDALIA" };

        public static CodeClass GetRootClass(this CodeDom dom)
        {
            foreach (string rootClass in RootClasses)
            {
                CodeClass retVal = GetClass(dom, rootClass);
                if (retVal != null)
                    return retVal;
            }

            return null;
        }

        internal static string GetXmlName(this CodeDom dom, CodeClassProperty property)
        {
            if (dom.Name == property.Names[0].Namespace)
                return property.Names[0].Name;

            foreach (CodeNamespace codeNamespace in dom.Namespaces)
            {
                if (codeNamespace.Schema == property.Names[0].Namespace)
                    return codeNamespace.Prefix + ":" + property.Names[0].Name;
            }

            throw new InvalidOperationException();
        }

        private static string ResolveDotNetType(this CodeDom dom, string dotNetType)
        {
            if (!dotNetType.StartsWith("*"))
                return dotNetType;

            string realType = dotNetType.Substring(1);

            int index = realType.IndexOf(':');
            
            CodeDom childDom = index < 0 ? dom : GetNamespace(dom, realType.Substring(0, index));

            return (childDom == dom ? string.Empty : childDom.Symbol + ".") + GetClassName(childDom, index <0 ? realType : realType.Substring(index + 1));
        }

        public static string ResolveDefaultValue(string dotNetType, string defaultValue)
        {
            if (defaultValue == null)
                return defaultValue;

            switch (dotNetType)
            {
                case "decimal":
                    return defaultValue + "M";
                case "bool":
                    return XmlConvert.ToBoolean(defaultValue).ToString();
                case "byte":
                case "uint":
                case "ushort":
                    return defaultValue;
                case "string":
                    if (string.IsNullOrEmpty(defaultValue))
                        return null;
                    break;
                default:
                    if (!dotNetType.StartsWith("*"))
                        throw new InvalidOperationException();

                    return dotNetType.Substring(1) + "." + defaultValue;
            }

            return CodeWriter.ToString(defaultValue);
        }

        public static bool DefaultContructorNeeded(this CodeClass codeClass)
        {
            if (codeClass.Properties == null)
                return false;

            foreach (CodeClassProperty codeClassProperty in codeClass.Properties)
            {
                if (codeClassProperty.DefaultValue != null)
                    return true;
            }

            return false;
        }

        public static void Merge(this IEnumerable<CodeDom> doms, CodeClass parent, string nameOfNewChild)
        {
            CodeDom dom = null;
            CodeDom parentDom = null;
            CodeClass completeChild = null;

            foreach (CodeDom childDom in doms)
            {
                foreach (CodeClass childClass in childDom.Classes)
                {
                    if (childClass.Name != nameOfNewChild)
                        continue;

                    dom = childDom;
                    completeChild = childClass;
                    break;
                }
            }
            
            if (completeChild == null)
                return;

            foreach (CodeDom childDom in doms)
            {
                foreach (CodeClass childClass in childDom.Classes)
                {
                    if (childClass != parent)
                        continue;

                    parentDom = childDom;
                    break;
                }
            }

            bool declareNamespace = true;
            string prefix = null;

            foreach (CodeNamespace childDomChildDomNamespace in parentDom.Namespaces)
            {
                if (childDomChildDomNamespace.Schema != dom.Name)
                    continue;

                declareNamespace = false;
                prefix = childDomChildDomNamespace.Prefix;

                break;
            }

            if (declareNamespace)
            {
                List<CodeNamespace> codeNamespaces = new List<CodeNamespace>(parentDom.Namespaces);

                switch(dom.Name)
                {
                case "x-schema:FDTEtherCATParameterSchema.xml":
                    prefix = "ecat";
                    break;
                case "x-schema:FDTProfinetIOParameterSchema.xml":
                    prefix = "pnio";
                    break;
                case "x-schema:LANDALIADeviceNetDTMParameterSchema.xml":
                    prefix = "cip";
                    break;
                default:
                    throw new InvalidOperationException();
                }

                codeNamespaces.Add(new CodeNamespace { Prefix = prefix, Schema = dom.Name });

                parentDom.Namespaces = codeNamespaces.ToArray();
            }

            List<CodeClassProperty> properties = new List<CodeClassProperty>(parent.Properties);

            string dotNetType = "*" + prefix + ":" + completeChild.Symbol;

            properties.Add
            (
                new CodeClassProperty
                {
                    DefaultValue = null,
                    DotNetType = dotNetType,
                    Names =
                        new[]
                        {
                            new CodePropertyName
                            {
                                Constraints = new Constraint[0],
                                DataType = null,
                                DotNetType = dotNetType,
                                Name = completeChild.Name,
                                Namespace = dom.Name
                            }
                        },
                    Required = false,
                    Summary = "Entry point for '" + dom.Name + "'",
                    Symbol = prefix + "_" + nameOfNewChild,
                    Type = CodePropertyType.Element
                }
            );

            parent.Properties = properties.ToArray();
        }

        private static void WriteConstructor(CodeClassProperty property, CodeWriter writer)
        {
            if (property.DefaultValue == null)
                return;

            string defaultValue;

            switch (property.DotNetType)
            {
                case "bool":
                    defaultValue = property.DefaultValue.ToLowerInvariant();
                    if (defaultValue == "false")
                        return;
                    break;
                case "byte":
                case "ushort":
                case "decimal":
                case "uint":
                    defaultValue = property.DefaultValue;
                    if (defaultValue == "0")
                        return;
                    break;
                default:
                    if (property.DotNetType.StartsWith("*"))
                    {
                        defaultValue = property.DefaultValue;
                    }
                    else
                        throw new InvalidOperationException();

                    break;
            }

            writer.WriteLine("this." + property.Symbol + " = " + defaultValue + ";");
        }

        private static void WriteMethodWithElement(string conditionClause, CodeDom dom, CodeClassProperty property, string methodName, CodeWriter writer, string additionalParameters)
        {
            CodePropertyName codePropertyName = property.Names[0];
            string qualifiedName = codePropertyName.Namespace == dom.Name ? "null" : "\"" + codePropertyName.Namespace + "\"";

            int index = codePropertyName.Name.IndexOf(':');
            string name = "\"" + codePropertyName.Name.Substring(index + 1) + "\"";

            writer.WriteLine(conditionClause + methodName + "(" + name + ", " + qualifiedName + ", " + additionalParameters + ");");
        }

        private static CodeClassProperty GetArrayProperty(this CodeDom dom, CodeClassProperty property)
        {
            CodeClass arrayCheckClass = GetClass(dom, ResolveDotNetType(dom, property.DotNetType));
            if (arrayCheckClass != null)
            {
                CodeClassProperty arrayProperty = arrayCheckClass.Properties[0];
                if (arrayProperty.Type == CodePropertyType.Element && arrayProperty.DotNetType.EndsWith("[]") && arrayProperty.DotNetType.StartsWith("*"))
                    return arrayProperty;
            }

            return property;
        }

        private static void Write(this Dictionary<CodeClassProperty, bool> properties, CodeDom dom, CodeWriter writer)
        {
            foreach (KeyValuePair<CodeClassProperty, bool> pair in properties)
            {
                // synthesize the property name

                CodeClassProperty property = pair.Key;
                string propertyName = property.Symbol;
                if (pair.Value) property = GetArrayProperty(dom, property);

                // write user-visible property

                string type = ResolveDotNetType(dom, property.DotNetType);
                if (pair.Value && !type.EndsWith("[]")) type += "[]";

                writer.WriteSummary(property.Summary);
                writer.WriteSuppressProperty();
                writer.WriteLine("public " + type + " " + propertyName + " { get; set; }");
                writer.WriteLine();

                // write bool Property which indicates if property was specified or not

                if (property.Required || IsNullable(property.DotNetType, dom))
                    continue;

                writer.WriteSummary("Gets or sets whether or net a value for <see cref=\"" + propertyName + "\" /> is specified.");
                writer.WriteSuppressProperty();
                writer.WriteLine("public bool " + propertyName + "Specified { get; set; }");
                writer.WriteLine();
            }
        }

        private static void Write(CodeDom dom, CodeClass codeClass, CodeWriter writer)
        {
            writer.WriteLine();
            writer.WriteSummary(codeClass.Summary);
            WriteClassAttributes(dom, codeClass.Name, writer);
            writer.WriteSuppressClass();
            writer.WriteLine(string.Format("public class {0} : IXmlSerializable, IXmlWritable, IXmlReadable", codeClass.Symbol));
            writer.OpenBlock();

            // separate all properties in attributes and non attributes

            Dictionary<CodeClassProperty, bool> attributes = new Dictionary<CodeClassProperty, bool>();
            Dictionary<CodeClassProperty, bool> elements = new Dictionary<CodeClassProperty, bool>();
            foreach (CodeClassProperty property in codeClass.Properties)
            {
                switch (property.Type)
                {
                    case CodePropertyType.Attribute:
                        attributes.Add(property, false);
                        break;
                    case CodePropertyType.Element:
                        {
                            bool array = property.Type == CodePropertyType.Element &&
                                         property.DotNetType.StartsWith("*") &&
                                         property.Names.Length == 1;

                            if (array)
                            {
                                CodeClass arrayCheckClass = GetClass(dom, ResolveDotNetType(dom, property.DotNetType));
                                array = arrayCheckClass != null && arrayCheckClass.Properties.Length == 1;
                                if (array)
                                {
                                    CodeClassProperty arrayProperty = arrayCheckClass.Properties[0];
                                    array &= arrayProperty.Type == CodePropertyType.Element && arrayProperty.DotNetType.EndsWith("[]");
                                }
                            }

                            if (array || property.DotNetType.EndsWith("[]"))
                                elements.Add(property, true);
                            else
                                elements.Add(property, false);
                        }
                        break;
                }
            }

            // write constructor

            if (codeClass.DefaultContructorNeeded())
            {
                writer.WriteSummary("Default constructor. Provides initial values for all mandatory, non-nullable fields. Therefore, a document, that is serialized, provides default values, even, if they have been left out in the original document.");
                writer.WriteSuppressConstructor();
                writer.WriteLine("public " + codeClass.Symbol + "()");
                writer.OpenBlock();

                foreach (CodeClassProperty property in codeClass.Properties)
                    WriteConstructor(property, writer);

                writer.CloseBlock();
                writer.WriteLine();
            }

            Write(attributes, dom, writer);

            Write(elements, dom, writer);

            // write root methods (these are special for the FDT and LANDALIA roots)

            if (codeClass.IsRoot)
            {
                writer.WriteSummary("Parses a string and converts it into the document object model of '" + codeClass.Name + "' in namespace '" + dom.Name + "'");
                writer.WriteParameter("value", "The string to parse");
                writer.WriteReturns("The document object model");
                writer.WriteSuppressParse();

                writer.WriteLine("public static " + codeClass.Symbol + " Parse(string value)");
                writer.OpenBlock();
                writer.WriteLine("return SerializerHelper.Parse<" + codeClass.Symbol + ">(value);");
                writer.CloseBlock();
                writer.WriteLine();

                writer.WriteSummary("Loads a XML document object model of '" + codeClass.Name + "' in namespace '" + dom.Name + "'");
                writer.WriteParameter("filename", "The file to load");
                writer.WriteReturns("The document object model");
                writer.WriteSuppressParse();

                writer.WriteLine("public static " + codeClass.Symbol + " Load(string filename)");
                writer.OpenBlock();
                writer.WriteLine("return SerializerHelper.LoadFromFile<" + codeClass.Symbol + ">(filename);");
                writer.CloseBlock();
                writer.WriteLine();

                writer.WriteSummary("Slaves the document object model of '" + codeClass.Name + "' in namespace '" + dom.Name + "' into a file.");
                writer.WriteParameter("filename", "The file to save");
                writer.WriteSuppressToString();

                writer.WriteLine("public void Save(string filename)");
                writer.OpenBlock();
                writer.WriteLine("this.WriteToFile(filename);");
                writer.CloseBlock();
                writer.WriteLine();

                writer.WriteSummary("Converts the document object model of '" + codeClass.Name + "' in namespace '" + dom.Name + "' into a string representation of an XML document.");
                writer.WriteReturns("The document object model as string");
                writer.WriteSuppressToString();

                writer.WriteLine("public override string ToString()");
                writer.OpenBlock();
                writer.WriteLine("return SerializerHelper.ToString((IXmlSerializable)this);");
                writer.CloseBlock();
                writer.WriteLine();
            }

            // write IXmlSerializable implementation

            writer.WriteLine("#region IXmlSerializable Members");
            writer.WriteLine();
            writer.WriteSummary("Returns null as MSDN suggests.");
            writer.WriteReturns("Returns null");
            writer.WriteLine("public XmlSchema GetSchema()");
            writer.OpenBlock();
            writer.WriteLine("return null;");
            writer.CloseBlock();
            writer.WriteLine();

            writer.WriteSummary("Reads the contents from an XmlReader.");
            writer.WriteParameter("reader", "The XmlReader");
            writer.WriteSuppressReadXml();

            writer.WriteLine("public void ReadXml(XmlReader reader)");
            writer.OpenBlock();
            writer.WriteLine("reader.Expect(XmlNodeType.Element, \"" + codeClass.Name + "\", \"" + dom.Name + "\");");
            writer.WriteLine("bool _isEmptyElement = reader.IsEmptyElement;");

            foreach (CodeClassProperty property in attributes.Keys)
            {
                if (property.Required)
                {
                    if (IsNullable(property.DotNetType, dom)) continue;
                    writer.WriteLine("bool " + property.Symbol + "Specified = false;");
                }
            }

            writer.WriteLine("for (int i = reader.AttributeCount - 1; i >= 0; i--)");
            writer.OpenBlock();
            writer.WriteLine("reader.MoveToAttribute(i);");
            writer.WriteLine("switch (reader.Name)");
            writer.OpenBlock();

            foreach (CodeClassProperty property in attributes.Keys)
            {
                writer.WriteLine("case \"" + dom.GetXmlName(property) + "\":");

                string action;

                switch (property.DotNetType)
                {
                    case "string":
                        action = "reader.Value";
                        break;
                    case "byte[]":
                        switch (property.Names[0].DataType)
                        {
                            case "hexBinary":
                                action = "SerializerHelper.ParseHexBinary(reader.Value)";
                                break;
                            case "base64Binary":
                                action = "SerializerHelper.ParseBase64(reader.Value)";
                                break;
                            default:
                                throw new InvalidOperationException();
                        }
                        break;
                    case "bool":
                        action = "XmlConvert.ToBoolean(reader.Value)";
                        break;
                    case "ushort":
                    case "byte":
                    case "uint":
                    case "decimal":
                    case "int":
                    case "short":
                    case "sbyte":
                    case "float":
                    case "ulong":
                    case "long":
                    case "double":
                    case "DateTime":
                        action = property.DotNetType + ".Parse(reader.Value, CultureInfo.InvariantCulture)";
                        break;
                    case "Guid":
                        action = "new Guid(reader.Value)";
                        break;
                    default:
                        CodeEnum codeEnum = GetEnum(dom, dom.ResolveDotNetType(property.DotNetType));
                        if (codeEnum != null)
                        {
                            string enumNamespace = dom.ResolveDotNetType(property.DotNetType);
                            int index = enumNamespace.LastIndexOf('.');
                            enumNamespace = index < 0 ? string.Empty : enumNamespace.Substring(0, index + 1);
                            action = enumNamespace + "EnumerationHelper.Parse" + codeEnum.Symbol + "(reader.Value)";
                        }
                        else
                            throw new InvalidOperationException();

                        break;
                }

                writer.WriteLine("   this." + property.Symbol + " = " + action + ";");

                if (!IsNullable(property.DotNetType, dom))
                {
                    if (property.Required)
                        writer.WriteLine("   " + property.Symbol + "Specified = true;");
                    else
                        writer.WriteLine("   this." + property.Symbol + "Specified = true;");
                }

                writer.WriteLine("   break;");
            }

            writer.WriteLine("case \"xmlns\":");
            writer.WriteLine("   break;");

            writer.WriteLine("default:");
            writer.WriteLine("   if (reader.Prefix == \"xmlns\") break;");
            writer.WriteLine("   reader.UnexpectedAttribute();");
            writer.WriteLine("   break;");

            writer.CloseBlock();
            writer.CloseBlock();
            writer.WriteLine();

            foreach (CodeClassProperty property in attributes.Keys)
            {
                if (!property.Required)
                    continue;

                if (IsNullable(property.DotNetType, dom))
                    writer.WriteLine(string.Format("SerializerHelper.ExpectAttribute({0} == null, \"{1}\");", property.Symbol, property.Names[0].Name));
                else
                    writer.WriteLine(string.Format("SerializerHelper.ExpectAttribute(!{0}Specified, \"{1}\");", property.Symbol, property.Names[0].Name));
            }

            foreach (KeyValuePair<CodeClassProperty, bool> element in elements)
            {
                CodeClassProperty property = element.Key;
                if (!element.Value)
                {
                    if (property.Required && !IsNullable(property.DotNetType, dom))
                        writer.WriteLine("bool " + property.Symbol + "Specified = false;");

                    continue;
                }

                CodeClassProperty arrayProperty = GetArrayProperty(dom, property);
                string type = ResolveDotNetType(dom, arrayProperty.DotNetType);

                if (type.EndsWith("[]"))
                    type = type.Substring(0, type.Length - 2);

                writer.WriteLine("List<" + type + "> " + property.Symbol + " = new List<" + type + ">();");
            }

            writer.WriteLine("if (!_isEmptyElement)");
            writer.OpenBlock();
            writer.WriteLine("while (reader.Read())");
            writer.OpenBlock();
            writer.WriteLine("XmlNodeType _nodeType = reader.NodeType;");
            writer.WriteLine("if (_nodeType == XmlNodeType.EndElement) break;");
            writer.WriteLine("switch (_nodeType)");
            writer.OpenBlock();
            writer.WriteLine("case XmlNodeType.Whitespace:");
            writer.WriteLine("case XmlNodeType.Comment:");
            writer.WriteLine("   break;");
            writer.WriteLine("case XmlNodeType.Element:");
            writer.IncreaseMargin();
            writer.WriteLine("switch (reader.LocalName)");
            writer.OpenBlock();

            foreach (KeyValuePair<CodeClassProperty, bool> element in elements)
            {
                CodeClassProperty property = element.Key;
                if (element.Value)
                {
                    writer.WriteLine("case \"" + property.Names[0].Name + "\":");
                    if (GetArrayProperty(dom, property) == property)
                        writer.WriteLine("   " + property.Symbol + ".ReadNew(reader);");
                    else
                        writer.WriteLine("   " + property.Symbol + ".ReadList(reader);");
                    writer.WriteLine("   break;");
                    continue;
                }

                writer.WriteLine("case \"" + property.Names[0].Name + "\":");
                bool subClass = false;

                string type = ResolveDotNetType(dom, property.DotNetType);

                string action;

                CodeEnum codeEnum = GetEnum(dom, type);
                if (codeEnum != null)
                {
                    string parseNamespace = dom.ResolveDotNetType(property.DotNetType);
                    int index = parseNamespace.LastIndexOf('.');
                    parseNamespace = index < 0 ? string.Empty : parseNamespace.Substring(0, index + 1);
                    action = " = " + parseNamespace + "EnumerationHelper.Parse" + codeEnum.Symbol + "(reader.ReadString())";
                }
                else
                {
                    if (GetClass(dom, type) != null)
                    {
                        action = " = new " + type + "()";
                        subClass = true;
                    }
                    else
                        throw new InvalidOperationException();
                }

                string propertyValue = "this." + property.Symbol;

                writer.WriteLine("   " + propertyValue + action + ";");

                if (property.Required && !IsNullable(property.DotNetType, dom))
                    writer.WriteLine("   " + property.Symbol + "Specified = true;");

                if (subClass)
                    writer.WriteLine("   this." + property.Symbol + ".ReadXml(reader);");

                writer.WriteLine("   break;");
            }

            writer.WriteLine("default:");
            writer.WriteLine("   reader.UnexpectedElement();");
            writer.WriteLine("   break;");

            writer.CloseBlock();
            writer.WriteLine();

            writer.DecreaseMargin();
            writer.WriteLine("   break;");
            writer.WriteLine("default:");
            writer.WriteLine("   reader.UnexpectedNodeType();");
            writer.WriteLine("   break;");
            writer.CloseBlock();
            writer.CloseBlock();

            writer.CloseBlock();

            foreach (KeyValuePair<CodeClassProperty, bool> element in elements)
            {
                CodeClassProperty property = element.Key;
                if (!element.Value)
                {
                    if (property.Required)
                    {
                        string trueProperty;

                        if (IsNullable(property.DotNetType, dom))
                            trueProperty = "this." + property.Symbol + " == null";
                        else
                            trueProperty = "!" + property.Symbol + "Specified";

                        writer.WriteLine(string.Format("SerializerHelper.ExpectElement({0}, \"{1}\");", trueProperty, property.Names[0].Name));
                    }
                }
                else
                    writer.WriteLine("this." + property.Symbol + " = " + property.Symbol + ".ToArray();");
            }

            writer.CloseBlock();
            writer.WriteLine();


            // write XmlWriter

            writer.WriteSummary("Writes the contents to an XmlWriter.");
            writer.WriteParameter("writer", "The XmlWriter");
            writer.WriteSuppressWriteXml();

            writer.WriteLine("public void WriteXml(XmlWriter writer)");
            writer.OpenBlock();
            writer.WriteLine("writer.WriteStartElement(\"" + codeClass.Name + "\", \"" + dom.Name + "\");");

            if (codeClass.IsRoot)
                foreach (CodeNamespace codeNamespace in dom.Namespaces)
                    writer.WriteLine("writer.WriteAttributeString(\"xmlns\", \"" + codeNamespace.Prefix + "\", null, \"" + codeNamespace.Schema + "\");");

            foreach (CodeClassProperty property in attributes.Keys)
            {
                string condition;

                if (property.Required)
                    condition = string.Empty;
                else if (IsNullable(property.DotNetType, dom))
                    condition = "if (this." + property.Symbol + " != null) ";
                else
                    condition = "if (this." + property.Symbol + "Specified) ";

                string action;

                switch (property.DotNetType)
                {
                    case "string":
                        action = "this." + property.Symbol;
                        break;
                    case "bool":
                        action = "SerializerHelper.ToString(this." + property.Symbol + ")";
                        break;
                    case "ushort":
                    case "byte":
                    case "uint":
                    case "decimal":
                    case "int":
                    case "short":
                    case "sbyte":
                    case "float":
                    case "ulong":
                    case "long":
                    case "double":
                        action = "this." + property.Symbol + ".ToString(CultureInfo.InvariantCulture)";
                        break;
                    case "DateTime":
                        action = "XmlConvert.ToString(this." + property.Symbol;

                        switch (property.Names[0].DataType)
                        {
                            case "date":
                                action += @", ""yyyy-MM-dd"")";
                                break;
                            case "time":
                                action += @", ""HH:mm:ss"")";
                                break;
                            case null:
                                action += ")";
                                break;
                            default:
                                throw new InvalidOperationException();
                        }

                        break;
                    case "Guid":
                        action = "this." + property.Symbol + ".ToString()";
                        break;
                    case "byte[]":
                        switch (property.Names[0].DataType)
                        {
                            case "hexBinary":
                                action = "this." + property.Symbol + ".ToHexBinary()";
                                break;
                            case "base64Binary":
                                action = "this." + property.Symbol + ".ToBase64()";
                                break;
                            default:
                                throw new NotImplementedException();
                        }
                        break;
                    default:
                        CodeEnum codeEnum = GetEnum(dom, dom.ResolveDotNetType(property.DotNetType));
                        if (codeEnum != null)
                        {
                            string parseNamespace = dom.ResolveDotNetType(property.DotNetType);
                            int index = parseNamespace.LastIndexOf('.');
                            parseNamespace = index < 0 ? string.Empty : parseNamespace.Substring(0, index + 1);

                            action = parseNamespace + "EnumerationHelper.ToString(this." + property.Symbol + ")";
                        }
                        else
                            throw new NotImplementedException();

                        break;
                }

                WriteMethodWithElement(condition, dom, property, "writer.WriteAttributeString", writer, action);
            }

            foreach (KeyValuePair<CodeClassProperty, bool> element in elements)
            {
                CodeClassProperty property = element.Key;
                if (element.Value)
                {
                    string elementName, elementNamespace;

                    if (GetArrayProperty(dom, property) == property)
                    {
                        elementName = "null";
                        elementNamespace = elementName;
                    }
                    else
                    {
                        elementName = "\"" + property.Names[0].Name + "\"";
                        elementNamespace = "\"" + property.Names[0].Namespace + "\"";
                    }

                    writer.WriteLine("this." + property.Symbol + ".WriteXml(writer, " + elementName + ", " + elementNamespace + ");");
                    continue;
                }

                string action;

                string type = ResolveDotNetType(dom, property.DotNetType);

                CodeEnum codeEnum = GetEnum(dom, type);
                if (codeEnum != null)
                    action = (type.LastIndexOf('.') < 0 ? string.Empty : type.Substring(0, type.LastIndexOf('.') + 1)) + "EnumerationHelper.ToString(this." + property.Symbol + ")";
                else
                {
                    if (GetClass(dom, type) != null)
                    {
                        action = null;
                        writer.WriteLine("if (this." + property.Symbol + " != null) this." + property.Symbol + ".WriteXml(writer);");
                    }
                    else
                        throw new InvalidOperationException();
                }

                if (action != null)
                    WriteMethodWithElement(string.Empty, dom, property, "writer.WriteElementString", writer, action);
            }

            writer.WriteLine("writer.WriteEndElement();");
            writer.CloseBlock();
            writer.WriteLine();
            writer.WriteLine("#endregion");
            writer.CloseBlock();
        }

        private static void WriteClassAttributes(CodeDom dom, string name, CodeWriter writer)
        {
            writer.WriteLine("[Serializable]");
            writer.WriteLine("[GeneratedCode(\"DomGenerator\", \"1.0.0.0\")]");
        }

        internal static bool IsNullable(string dotNetType, CodeDom dom)
        {
            if (dotNetType.EndsWith("[]"))
                return true;

            if (dotNetType.StartsWith("*"))
            {
                string realType = ResolveDotNetType(dom, dotNetType);
                return GetClass(dom, realType) != null;
            }

            switch (dotNetType)
            {
                case "byte":
                case "bool":
                case "DateTime":
                case "decimal":
                case "float":
                case "Guid":
                case "int":
                case "sbyte":
                case "short":
                case "uint":
                case "ushort":
                case "ulong":
                case "long":
                case "double":
                    return false;
                case "string":
                case "object":
                    return true;
            }

            throw new NotImplementedException();
        }
    }
}
