using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Schema;
using System.Xml;
using System.Diagnostics;
using System.Resources;
using System.IO;
using Syritia.Tci.FdtConnector;
using Syritia.Tci.FdtConnector.XmlWrapper;
using Syritia.Internal.Tci.FdtConnector.XmlWrapper;

namespace Syritia.Internal.Tci.FdtConnector.Manager
{
    /// <summary>
    /// Supplies methods to create a TCI programm interface file.
    /// </summary>
    public abstract class XmlDocumentManager
    {
        // set the default value for the traceswitch
        private readonly static TraceSource traceSource = new TraceSource("Syritia.Tci.FdtConnector.Manager", SourceLevels.Error);

        /// <summary>
        /// Creates a PID (Programm Interface Description) file according the TCI specification.
        /// </summary>
        /// <param name="vendorName">The name of the software vendor.</param>
        /// <param name="toolDescriptions">List of ToolDescription objects each representing a TCI host application.</param>
        /// <param name="invocationPrefix">The switch used for invoking the device independent TCI host application(s).</param>
        /// <param name="xmlFilePath">Path where to create the PID file.</param>
        /// <param name="resourceManager"> A <see cref="ResourceManager"/> that should be used to retrieve
        /// resources. </param>
        /// <returns>True if the creation of the file succeeded.</returns>
        public static bool CreatePidFile(string vendorName, IList<IToolDescription> toolDescriptions,
                                         string invocationPrefix, string xmlFilePath, ResourceManager resourceManager)
        {
            // Only null is rejected for the vendor name; an empty name is written to the file.
            if (vendorName == null)
            {
                throw new ArgumentNullException("vendorName");
            }

            // A null or empty tool list is rejected because the PID file needs at least one tool
            // description.
            if (toolDescriptions == null || toolDescriptions.Count < 1)
            {
                throw new ArgumentNullException("toolDescriptions");
            }

            // An empty prefix raises the exception under the name "vendorName".
            if (invocationPrefix == null || invocationPrefix.Length < 1)
            {
                throw new ArgumentNullException("vendorName");
            }

            if (xmlFilePath == null || xmlFilePath.Length < 1)
            {
                throw new ArgumentNullException("xmlFilePath");

            }
            Internal.Tci.FdtConnector.XmlWrapper.ProgramInterface pidFile = new Tci.FdtConnector.XmlWrapper.ProgramInterface(resourceManager,
                                                                                                     vendorName,
                                                                                                     toolDescriptions,
                                                                                                     invocationPrefix);
            // Tab indentation and one attribute per line keep the files readable; output is UTF-8.
            XmlWriterSettings xmlSettings = new XmlWriterSettings();

            xmlSettings.Indent = true;
            xmlSettings.IndentChars = "\t";
            xmlSettings.Encoding = System.Text.Encoding.UTF8;
            xmlSettings.NewLineOnAttributes = true;

            // create the file
            XmlWriter tempFile = XmlWriter.Create(xmlFilePath, xmlSettings);
            ((IAbstractBaseElement)pidFile).WriteInstanceToXml(tempFile);

            // If WriteInstanceToXml throws, the writer is not closed and the file handle stays
            // open until finalized.
            tempFile.Flush();
            tempFile.Close();

            // well done - operation was successfull!
            return true;
        }

        /// <summary>
        /// Retrieves the invokation information stored in the TCI host application's TPF file.
        /// </summary>
        /// <param name="tpfPath">Path to the TPF file.</param>
        /// <param name="xmlSchemaDirectoryPath">Path to the directory containing the schema files.</param>
        /// <param name="validate">Flag indicating if the file will be validated.</param>
        /// <returns>An object representing a TCI Invocation Interface (TII) structure see 4.5.2.1 of the TCI
        ///  specification.</returns>
        public static IInvocationInterface RetrieveInvokationInformation(string tpfPath, string xmlSchemaDirectoryPath, bool validate)
        {
            IInvocationInterface invokationInformation = null;

            // An empty path raises ArgumentNullException, while a missing file only returns null.
            if (!String.IsNullOrEmpty(tpfPath))
            {
                // build the path to the schema file
                StringBuilder tempStringBuilder = new StringBuilder();
                // A path to a file that does not exist returns null without an exception.
                if (File.Exists(tpfPath))
                {
                    // define xmlschemacollection object
                    XmlSchemaSet xmlSchemaCollection = new XmlSchemaSet();

                    if (xmlSchemaDirectoryPath != null && xmlSchemaDirectoryPath.Length > 0)
                    {

                        tempStringBuilder.Append(xmlSchemaDirectoryPath);
                        tempStringBuilder.Append("\\");
                        tempStringBuilder.Append(GlobalVariables.ProfibusTpfSchemaFileName);

                        // A missing schema file is skipped silently; validation then goes on with
                        // whatever schemas were added.
                        if (File.Exists(tempStringBuilder.ToString()))
                        {
                            // add necessary xml-schema to the xmlschemacollection
                            xmlSchemaCollection.Add(GlobalVariables.ProfibusTpfSchemaInformation, tempStringBuilder.ToString());
                        }

                        tempStringBuilder = new StringBuilder();
                        tempStringBuilder.Append(xmlSchemaDirectoryPath);
                        tempStringBuilder.Append("\\");
                        tempStringBuilder.Append(GlobalVariables.ProfibusPrimitivesSchemaFileName);
                        // The existence check for the primitives schema is not used and nothing is
                        // added to the schema set.
                        File.Exists(tempStringBuilder.ToString());

                        tempStringBuilder = new StringBuilder();
                        tempStringBuilder.Append(xmlSchemaDirectoryPath);
                        tempStringBuilder.Append("\\");
                        tempStringBuilder.Append(GlobalVariables.ProfibusPidSchemaFileName);
                        File.Exists(tempStringBuilder.ToString());
                    }

                    XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                    xmlReaderSettings.IgnoreWhitespace = true;
                    xmlReaderSettings.IgnoreComments = true;
                    xmlReaderSettings.IgnoreProcessingInstructions = true;
                    xmlReaderSettings.Schemas = xmlSchemaCollection;

                    // enable schema validation if the validation argument is true and the schema document exists
                    if (validate && Directory.Exists(xmlSchemaDirectoryPath))
                    {
                        xmlReaderSettings.ValidationType = ValidationType.Schema;
                        // Any validation warning or error reaches the handler, which throws, so
                        // the first problem aborts reading.
                        xmlReaderSettings.ValidationEventHandler += xmlReaderSettings_ValidationEventHandler;
                    }

                    // the new XmlReader we want to get for further processing
                    XmlReader xmlReader = XmlReader.Create(tpfPath, xmlReaderSettings);

                    // The reader is consumed while the object is built, so it has to stay open
                    // until the constructor returns.
                    invokationInformation = new InvocationInterface(null, xmlReader, tpfPath);

                    // close the reader
                    xmlReader.Close();
                }
            }
            else
            {
                throw new ArgumentNullException("tpfPath");
            }

            return invokationInformation;
        }

        /// <summary>
        /// Throws on every validation event, which turns each schema issue into a plain Exception
        /// for the caller.
        /// </summary>
        private static void xmlReaderSettings_ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Retrieves the SupportedElement collection stored in the TCI host application's FdtMapper file.
        /// </summary>
        /// <param name="filePath">Path to the TCIFdtMapper.xml file.</param>
        /// <param name="xmlSchemaDirectoryPath">Path to the directory containing the schema files.</param>
        /// <param name="validate">Flag indicating if the file will be validated.</param>
        /// <returns>The supported elements defined in the file, or null if the file does not exist.</returns>
        public static IList<SupportedElement> RetrieveSupportedElements(string filePath, string xmlSchemaDirectoryPath, bool validate)
        {
            IList<SupportedElement> supportedElements;

            if (!String.IsNullOrEmpty(filePath))
            {
                // build the path to the schema file
                StringBuilder tempStringBuilder = new StringBuilder();

                // Stays null if the file does not exist, which is what the method then returns.
                supportedElements = null;
                if (File.Exists(filePath))
                {

                    // define xmlschemacollection object
                    XmlSchemaSet xmlSchemaCollection = new XmlSchemaSet();

                    if (xmlSchemaDirectoryPath != null && xmlSchemaDirectoryPath.Length > 0)
                    {

                        tempStringBuilder.Append(xmlSchemaDirectoryPath);
                        tempStringBuilder.Append("\\");
                        tempStringBuilder.Append(GlobalVariables.TciFdtMapperSchemaFileName);

                        if (File.Exists(tempStringBuilder.ToString()))
                        {
                            // add necessary xml-schema to the xmlschemacollection
                            xmlSchemaCollection.Add(GlobalVariables.ProfibusTFMSchemaInformation, tempStringBuilder.ToString());
                        }
                    }

                    XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                    xmlReaderSettings.IgnoreWhitespace = true;
                    xmlReaderSettings.IgnoreComments = true;
                    xmlReaderSettings.IgnoreProcessingInstructions = true;
                    xmlReaderSettings.Schemas = xmlSchemaCollection;

                    // enable schema validation if the validation argument is true and the schema document exists
                    if (validate && Directory.Exists(xmlSchemaDirectoryPath))
                    {
                        xmlReaderSettings.ValidationType = ValidationType.Schema;
                        xmlReaderSettings.ValidationEventHandler += xmlReaderSettings_ValidationEventHandler;
                    }

                    // the new XmlReader we want to get for further processing
                    XmlReader xmlReader = XmlReader.Create(filePath, xmlReaderSettings);
                    // A reader exception or parse failure skips Close and leaves the file open.
                    TciFdtMapper tciFdtMapper = new TciFdtMapper(null, xmlReader);

                    supportedElements = tciFdtMapper.SupportedElements;
                    // close the reader
                    xmlReader.Close();
                }
            }
            else
            {
                throw new ArgumentNullException("filePath");
            }

            return supportedElements;
        }

        /// <summary>
        /// Retrieves the TciFdtCatalogExtension stored in the TCI host application's file.
        /// </summary>
        /// <param name="filePath">Path to the TCIFdtCatalogExtension.xml file.</param>
        /// <param name="xmlSchemaDirectoryPath">Path to the directory containing the schema files.</param>
        /// <param name="validate">Flag indicating if the file will be validated.</param>
        /// <returns>The catalog extension read from the file, or null if the file does not exist.</returns>
        public static TciFdtCatalogExtension RetrieveTciFdtCatalogExtension(string filePath, string xmlSchemaDirectoryPath, bool validate)
        {
            TciFdtCatalogExtension extension;

            if (!String.IsNullOrEmpty(filePath))
            {
                // build the path to the schema file
                StringBuilder tempStringBuilder = new StringBuilder();

                extension = null;
                if (File.Exists(filePath))
                {

                    // define xmlschemacollection object
                    XmlSchemaSet xmlSchemaCollection = new XmlSchemaSet();
                    // Unlike the other readers, the directory is checked for existence before the
                    // schema path is built.
                    if (xmlSchemaDirectoryPath != null && xmlSchemaDirectoryPath.Length > 0 &&
                        Directory.Exists(xmlSchemaDirectoryPath))
                    {

                        tempStringBuilder.Append(xmlSchemaDirectoryPath);
                        tempStringBuilder.Append("\\");
                        tempStringBuilder.Append(GlobalVariables.TciFdtCatalogExtensionSchemaFileName);

                        if (File.Exists(tempStringBuilder.ToString()))
                        {
                            // add necessary xml-schema to the xmlschemacollection
                            xmlSchemaCollection.Add(GlobalVariables.ProfibusTFCESchemaInformation, tempStringBuilder.ToString());
                        }
                    }

                    XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                    xmlReaderSettings.IgnoreWhitespace = true;
                    xmlReaderSettings.IgnoreComments = true;
                    xmlReaderSettings.IgnoreProcessingInstructions = true;
                    xmlReaderSettings.Schemas = xmlSchemaCollection;

                    // enable schema validation if the validation argument is true and the schema document exists
                    if (validate && Directory.Exists(xmlSchemaDirectoryPath))
                    {
                        xmlReaderSettings.ValidationType = ValidationType.Schema;
                        xmlReaderSettings.ValidationEventHandler += xmlReaderSettings_ValidationEventHandler;
                    }

                    // the new XmlReader we want to get for further processing
                    XmlReader xmlReader = XmlReader.Create(filePath, xmlReaderSettings);

                    // The reader must still be open while the constructor parses the file.
                    extension = new TciFdtCatalogExtension(null, xmlReader);

                    // close the reader
                    xmlReader.Close();

                }

            }
            else
            {
                throw new ArgumentNullException("filePath");
            }
            return extension;
        }

        /// <summary>
        /// Creates a TCI FDT CATALOG EXTENSION file as specified in the TCI specification.
        /// </summary>
        /// <param name="xmlFilePath">Path where the new XMLfile should be placed.</param>
        /// <param name="resourceManager"> A <see cref="ResourceManager"/> that should be used to retrieve
        /// resources. </param>
        /// <param name="tciFdtCatalogExtension">Extension file instance</param>
        /// <returns>True if the creation of the file succeeded.</returns>
        public static bool CreateTciFdtCatalogExtensionFile(string xmlFilePath,
                                          TciFdtCatalogExtension tciFdtCatalogExtension, ResourceManager resourceManager)
        {
            if (xmlFilePath == null || xmlFilePath.Length < 1)
            {
                throw new ArgumentNullException("xmlFilePath");
            }

            // Nothing else is validated; the extension object writes its own content.
            if (tciFdtCatalogExtension == null)
            {
                throw new ArgumentNullException("tciFdtCatalogExtension");
            }

            XmlWriterSettings xmlSettings = new XmlWriterSettings();

            xmlSettings.Indent = true;
            xmlSettings.IndentChars = "\t";
            xmlSettings.Encoding = System.Text.Encoding.UTF8;
            xmlSettings.NewLineOnAttributes = true;

            // create the file
            XmlWriter tempFile = XmlWriter.Create(xmlFilePath, xmlSettings);
            tciFdtCatalogExtension.WriteInstanceToXml(tempFile);

            // Flush before Close so buffered output is written before the stream closes.
            tempFile.Flush();
            tempFile.Close();

            // well done - operation was successfull!
            return true;
        }
    }
}
