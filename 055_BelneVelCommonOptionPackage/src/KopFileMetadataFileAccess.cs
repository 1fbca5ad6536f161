using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.CoreUtil.Reflection;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Common.OptionPackage
{
    /// <summary>
    /// Provides the support to serialize/deserialize the specified configuration data.
    /// </summary>
    public static class KopFileMetadataFileAccess
    {
        /// <summary>
        /// Relative to the application base directory; the file is optional and is skipped when
        /// absent.
        /// </summary>
        private const string AdditionalContentsSchemaPath = @"Contracts\AdditionalContentsSchema.xsd";
        /// <summary>
        /// The name of the schema resource embedded in the assembly that holds KopFileMetadata.
        /// </summary>
        private const string KopFileMetaDataXsd = "BelneVel.Common.OptionPackage.Contracts.KopFileMetadata.xsd";

        /// <summary>
        /// Loads configuration data from the given File.
        /// </summary>
        /// <param name="path">The xml file path.</param>
        /// <returns>An initialized instance of <see cref="KopFileMetadata"/>.</returns>
        public static global::BelneVel.Common.OptionPackage.Contracts.KopFileMetadata ReadData(string path)
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return ReadData(stream);
            }
        }

        /// <summary>
        /// Loads configuration data from the given stream.
        /// </summary>
        /// <param name="stream">The data stream.</param>
        /// <returns>An initialized instance of <see cref="KopFileMetadata"/>.</returns>
        /// <exception cref="InvalidOperationException">The config file is not a valid <see cref="KopFileMetadata" />!</exception>
        public static global::BelneVel.Common.OptionPackage.Contracts.KopFileMetadata ReadData(Stream stream)
        {
            var xmlReaderSettings = new XmlReaderSettings();

            XmlSchemaSet xmlSchemaSet = new XmlSchemaSet();
            // The embedded schema is always added; only the additional contents schema depends on
            // a file on disk.
            var kopFileMetaDataSchemaText = ManifestResources.GetEmbeddedFileText(Assembly.GetAssembly(typeof(KopFileMetadata)), KopFileMetaDataXsd);
            var xmlSchema = LoadSchema(kopFileMetaDataSchemaText);
            xmlSchemaSet.Add(xmlSchema);

            var additionalContentsSchema = LoadSchemaFromPath(AdditionalContentsSchemaPath);
            if (additionalContentsSchema != null)
            {
                xmlSchemaSet.Add(additionalContentsSchema);
            }

            xmlReaderSettings.Schemas.Add(xmlSchemaSet);
            // Compiled before the reader is created, so schema problems surface here rather than
            // while reading.
            xmlReaderSettings.Schemas.Compile();
            xmlReaderSettings.ValidationType = ValidationType.Schema;
            var errors = new List<string>();
            // Validation errors are collected instead of thrown, so deserialization runs over the
            // whole document first and all messages are reported together.
            xmlReaderSettings.ValidationEventHandler += new ValidationEventHandler((sender, args) => { errors.Add(args.Message); });

            XmlSerializer serializer = new XmlSerializer(typeof(KopFileMetadata));
            using (var xmlReader = XmlReader.Create(stream, xmlReaderSettings))
            {
                var result = (KopFileMetadata)serializer.Deserialize(xmlReader);
                if (result == null)
                {
                    // Checked before the validation errors, so this exception takes precedence
                    // when both apply.
                    throw new InvalidOperationException("Could not acquire KopFileMetadata.");
                }

                // A document that deserializes but breaks either schema is still rejected, with
                // all messages joined in one exception.
                if (errors.Any())
                {
                    errors.Add("Use the 'KopFileMetadata.xsd' and 'AdditionalContentsSchema.xsd' to validate the XML against it.");
                    throw new XmlSchemaValidationException(string.Join(" ", errors.ToArray()));
                }

                return result;
            }
        }

        /// <summary>
        /// Stores the kop file metadata into the given file.
        /// </summary>
        /// <param name="kopFileMetadata">The serialization data type.</param>
        /// <param name="path">The target file path.</param>
        public static void SaveData(global::BelneVel.Common.OptionPackage.Contracts.KopFileMetadata kopFileMetadata, string path)
        {
            // FileMode.Create overwrites an existing file, and FileShare.None blocks other access
            // while writing.
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                XmlTextWriter textWriter = new XmlTextWriter(stream, Encoding.UTF8);
                textWriter.Formatting = Formatting.Indented;
                XmlAttributeOverrides xmlAttributes = new XmlAttributeOverrides();
                // Marks the Namespaces member as the source of namespace declarations written on
                // the root element.
                xmlAttributes.Add(typeof(KopFileMetadata), "Namespaces", new XmlAttributes() { Xmlns = true });
                XmlSerializer serializer = new XmlSerializer(typeof(KopFileMetadata), xmlAttributes);
                serializer.Serialize(textWriter, kopFileMetadata);
            }
        }

        /// <summary>
        /// Loads the schema from file content.
        /// </summary>
        /// <param name="embeddedFileText">The schema file content.</param>
        /// <returns>Returns an instance of <see cref="XmlSchema"/> for given file content.</returns>
        private static XmlSchema LoadSchema(string embeddedFileText)
        {
            // Encoded as ASCII, so characters outside that range in the schema text are replaced
            // before parsing.
            using (var schemaStream = new MemoryStream(Encoding.ASCII.GetBytes(embeddedFileText)))
            {
                return XmlSchema.Read(schemaStream, new ValidationEventHandler((o, eventArgs) =>
                {
                    // Ignore the XML validation of the assembly of the schema, because it will fail too in the file, anyway
                }));
            }
        }

        /// <summary>
        /// Loads the schema from file.
        /// </summary>
        /// <param name="pathToSchema">The schema path starting under the directory of OptionPackageDownloader.exe.</param>
        /// <returns>Returns an instance of <see cref="XmlSchema"/> for given file.</returns>
        private static XmlSchema LoadSchemaFromPath(string pathToSchema)
        {
            // The application base directory is used, not the current working directory.
            var schemaPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, pathToSchema);
            if (!File.Exists(schemaPath))
            {
                return null;
            }

            // Returns null only when the file is absent; an unreadable or malformed schema still
            // throws.
            return LoadSchema(File.ReadAllText(schemaPath));
        }
    }
}
