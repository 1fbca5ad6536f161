using System;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.CriticalParameters;
using System.Xml;
using System.Xml.Schema;
using System.IO;

namespace BelneVel.AtomsServices.CriticalParameters
{
    /// <summary>
    /// Exception thrown if validation didn't succeed.
    /// </summary>
    public class SchemaValidationException : Exception
    {
        internal SchemaValidationException(string message, string xml, string xsd,
                XmlSchemaValidationException innerException)
                : base(message, innerException)
        {
            this.Xml = xml;
            this.Xsd = xsd;
        }

        /// <summary>
        /// Xml content attempted to validated agains the <see cref="Xsd" />-content.
        /// </summary>
        public string Xml { get; }

        /// <summary>
        /// Xsd content used to validate <see cref="Xml" />-content.
        /// </summary>
        public string Xsd { get; }
    }

    /// <summary>
    /// Simple xml-document schema validator.
    /// </summary>
    public class SchemaValidator : ISchemaValidator
    {
        private readonly string pathToSchema;

        /// <summary>
        /// Create default instance.
        /// </summary>
        /// <param name="pathToSchema">Path to the xsd-file-name.</param>
        public SchemaValidator([NotNull] string pathToSchema)
        {
            if (string.IsNullOrEmpty(pathToSchema))
            {
                throw new ArgumentException("pathToSchema can not be null or empty", "pathToSchema");
            }

            this.pathToSchema = pathToSchema;
        }

        /// <summary>
        /// Validates a xml-document against a external xsd-content.
        /// </summary>
        /// <param name="xmlToValidate">Xml to validate.</param>
        /// <exception cref="SchemaValidationException">Thrown if <paramref name="xmlToValidate" /> is not valid.</exception>
        public void Validate(string xmlToValidate)
        {
            var doc = new XmlDocument();
            // Turning off the resolver stops external entities and DTDs in the XML being checked
            // from being fetched.
            doc.XmlResolver = null;

            // The schema is reread from disk on each call, so edits take effect without a restart.
            // A missing file fails every write.
            if (!File.Exists(pathToSchema))
            {
                throw new FileNotFoundException("Schema '" + this.pathToSchema + "' not found.", this.pathToSchema);
            }

            XmlSchema schema;
            using (var schemaReader = new XmlTextReader(this.pathToSchema) { XmlResolver = null })
            {
                schema = XmlSchema.Read(schemaReader, null);
            }
            doc.Schemas.Add(schema);

            // Malformed XML throws XmlException from LoadXml. It is not wrapped, because only
            // schema violations are caught below.
            doc.LoadXml(xmlToValidate);

            try
            {
                // Passing a null handler makes the first validation error throw instead of being
                // collected.
                doc.Validate(null);
            }
            catch (XmlSchemaValidationException validationException)
            {
                throw new SchemaValidationException(
                        "Validation of xml content aggainst '" + this.pathToSchema + "' failed.", xmlToValidate,
                        this.pathToSchema, validationException);
            }
        }
    }
}
