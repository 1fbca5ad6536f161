using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Syritia.Internal
{
    /// <summary>
    /// One element of a configuration section: its XML and the object it holds.
    /// </summary>
    public class SyritiaConfigElement
    {
        private static readonly Dictionary<string, XmlSerializer> Serializers = new Dictionary<string, XmlSerializer>();

        private readonly string typeName;

        private object data;

        public SyritiaConfigElement(XElement xml, string typeName)
        {
            this.Xml = xml;
            this.typeName = typeName;
        }

        public XElement Xml { get; }

        /// <summary>
        /// Gets the object of the section's type read from the element, or null if the type is unknown.
        /// </summary>
        public object Data
        {
            get
            {
                if (this.data == null && !string.IsNullOrEmpty(this.typeName))
                {
                    Type type = ResolveType(this.typeName);
                    if (type != null)
                    {
                        this.data = this.GetData(type);
                    }
                }

                return this.data;
            }
        }

        /// <summary>
        /// Reads the element as an object of the given type, whatever the element's name.
        /// </summary>
        public object GetData(Type type)
        {
            using (var reader = this.Xml.CreateReader())
            {
                return GetSerializer(type, this.Xml.Name.LocalName).Deserialize(reader);
            }
        }

        /// <summary>
        /// Builds the element for an object under the element name its type asks for.
        /// </summary>
        public static SyritiaConfigElement FromData(object value)
        {
            Type type = value.GetType();
            string elementName = type.GetCustomAttribute<XmlRootAttribute>()?.ElementName;
            if (string.IsNullOrEmpty(elementName))
            {
                elementName = type.Name;
            }

            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            var document = new XDocument();
            using (var writer = document.CreateWriter())
            {
                GetSerializer(type, elementName).Serialize(writer, value, namespaces);
            }

            return new SyritiaConfigElement(document.Root, type.AssemblyQualifiedName) { data = value };
        }

        /// <summary>
        /// Finds a type by its assembly-qualified name, also among the assemblies already loaded.
        /// </summary>
        public static Type ResolveType(string name)
        {
            Type type = Type.GetType(name, false);
            if (type != null)
            {
                return type;
            }

            string[] parts = name.Split(',');
            string typeName = parts[0].Trim();
            string assemblyName = parts.Length > 1 ? parts[1].Trim() : null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assemblyName == null || assembly.GetName().Name == assemblyName)
                {
                    type = assembly.GetType(typeName, false);
                    if (type != null)
                    {
                        return type;
                    }
                }
            }

            return null;
        }

        private static XmlSerializer GetSerializer(Type type, string elementName)
        {
            string key = type.AssemblyQualifiedName + "|" + elementName;
            lock (Serializers)
            {
                if (!Serializers.TryGetValue(key, out XmlSerializer serializer))
                {
                    serializer = new XmlSerializer(type, new XmlRootAttribute(elementName));
                    Serializers.Add(key, serializer);
                }

                return serializer;
            }
        }
    }
}
