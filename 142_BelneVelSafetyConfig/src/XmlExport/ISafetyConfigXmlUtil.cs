using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace BelneVel.SafetyConfig.XmlExport
{
    /// <summary>
    /// Writes XML as UTF-8 and validates it against a schema. Each operation exists for both
    /// XDocument and XmlDocument, and validation has an overload with an explicit schema URI and
    /// one without.
    /// </summary>
    public interface ISafetyConfigXmlUtil
    {
        /// <summary>
        /// Same Uri type that the explicit-schema validate overloads take.
        /// </summary>
        Uri Schema { get; }

        /// <summary>
        /// Saves a XDocument with output encoding UTF-8 to the specified file. If the file already exists
        /// it will be overwritten. 
        /// </summary>
        /// <param name="xmlDocument">An instance of type <see cref="XDocument"/>.</param>
        /// <param name="path">Path and filename to save the XDocument.</param>
        void SaveXDocument(XDocument xmlDocument, string path);

        /// <summary>
        /// Save a XmlDocument with output encoding UTF-8 to the specified file. If the file already exists
        /// it will be overwritten. 
        /// </summary>
        /// <param name="xmlDocument">An instance of type <see cref="XmlDocument"/>.</param>
        /// <param name="path">Path and filename to save the XmlDocument.</param>
        void SaveXmlDocument(XmlDocument xmlDocument, string path);

        /// <summary>
        /// Validates a <see cref="XDocument"/> in schema version 1.1 against the xml schema with the specified validation event handler.
        /// </summary>
        /// <param name="document">An instance of the <see cref="XDocument"/> that will be validated against the schema</param>
        /// <param name="schemaUri">The URI of the schema file</param>
        /// <param name="handler">Validation event handler to handle validation errors during the schema validation</param>
        void ValidateXDocument(XDocument document, Uri schemaUri, ValidationEventHandler handler);

        /// <summary>
        /// Validates a <see cref="XDocument"/> in schema version 1.1 against the xml schema with the specified validation event handler.
        /// </summary>
        /// <param name="document">An instance of the <see cref="XDocument"/> that will be validated against the schema</param>
        /// <param name="handler">Validation event handler to handle validation errors during the schema validation</param>
        void ValidateXDocument(XDocument document, ValidationEventHandler handler);

        /// <summary>
        /// Validates a <see cref="XmlDocument"/> in schema version 1.1 against the xml schema with the specified validation event handler.
        /// </summary>
        /// <param name="xmlDocument">An instance of the <see cref="XmlDocument"/> that will be validated against the schema</param>
        /// <param name="schemaUri">The URI of the schema file</param>
        /// <param name="handler">Validation event handler to handle validation errors during the schema validation</param>
        void ValidateXmlDocument(XmlDocument xmlDocument, Uri schemaUri, ValidationEventHandler handler);

        /// <summary>
        /// Validates a <see cref="XmlDocument"/> in schema version 1.1 against the xml schema with the specified validation event handler.
        /// </summary>
        /// <param name="xmlDocument">An instance of the <see cref="XmlDocument"/> that will be validated against the schema</param>
        /// <param name="handler">Validation event handler to handle validation errors during the schema validation</param>
        void ValidateXmlDocument(XmlDocument xmlDocument, ValidationEventHandler handler);
    }
}
