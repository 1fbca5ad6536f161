using JetBrains.Annotations;

namespace BelneVel.MadaConfiguration.Parsing
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;
    using Interfaces;

    /// <summary>
    /// The base class for xml based mada files.
    /// </summary>
    public abstract class XmlMadaFile : MadaFile
    {
        /// <summary>
        /// The version element.
        /// </summary>
        private VersionElement version;

        /// <summary>
        /// Gets or sets the document.
        /// </summary>
        public XDocument Document { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        public VersionElement Version
        {
            get
            {
                if (this.version == null)
                {
                    var firstOrDefault = this.Document.Descendants("Version").FirstOrDefault();
                    if (firstOrDefault != null)
                    {
                        this.version = new VersionElement(firstOrDefault);  
                    }                    
                }

                return this.version;
            }

            set
            {
                this.version = value;
            }
        }

        /// <summary>
        /// Gets the XML content of the file.
        /// </summary>
        public string Xml
        {
            get
            {
                if (this.Document == null)
                {
                    return null;
                }

                return this.Document.ToString();
            }
        }

        /// <summary>
        /// Creates the XML document.
        /// </summary>
        /// <returns>The document.</returns>
        public abstract XDocument CreateDocument();

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlMadaFile"/> class. Need this for classes which implements
        /// this class but store their own XML content.
        /// </summary>
        protected XmlMadaFile()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlMadaFile"/> class. Need this for classes which implements
        /// this class but store their own XML content.
        /// </summary>
        protected XmlMadaFile(VersionElement version)
        {
            this.Version = version;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlMadaFile"/> class.
        /// </summary>
        /// <param name="path">The file path.</param>
        /// <param name="loader">The mada file loader.</param>
        /// <exception cref="System.IO.FileLoadException">Error while loading the xml file.</exception>
        protected XmlMadaFile(string path, IMadaFileLoader loader)
            : base(path, loader)
        {
            try
            {
                this.Document = XDocument.Load(path);
            }
            catch (Exception ex)
            {
                throw new FileLoadException("Error while loading the xml file.", path, ex);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlMadaFile"/> class.
        /// </summary>
        /// <param name="path">The file path.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="loader">The mada file loader.</param>
        /// <exception cref="System.IO.FileLoadException">Error while loading the xml file.</exception>
        protected XmlMadaFile(string path, Stream stream, IMadaFileLoader loader)
            : base(path, loader)
        {
            try
            {
                using (var xmlTextReader = new XmlTextReader(stream) { XmlResolver = null })
                {
                    this.Document = XDocument.Load(xmlTextReader);
                }
            }
            catch (Exception ex)
            {
                throw new FileLoadException("Error while loading the xml file.", path, ex);
            }
        }

        /// <summary>
        /// Creates the root element.
        /// </summary>
        /// <param name="elementName">Name of the element.</param>
        /// <param name="filePath">The file path.</param>
        /// <param name="schemaFileName">Name of the schema file.</param>
        /// <returns>The document.</returns>
        public XElement CreateRootElement(string elementName, string filePath, string schemaFileName)
        {
            XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
            var relativeSchemaStorageDirectory = this.GetRelativeSchemaPath(filePath);

            var xmlns = new XAttribute(XNamespace.Xmlns + "xsi", "http://www.w3.org/2001/XMLSchema-instance");
            var schemaInstanceNamespace = new XAttribute(xsi + "noNamespaceSchemaLocation", relativeSchemaStorageDirectory + schemaFileName);
            return new XElement(elementName, schemaInstanceNamespace, xmlns);
        }

        /// <summary>
        /// Saves the file to the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public override void Save(Stream stream)
        {
            using (var xmlWriter = new XmlTextWriter(stream, Encoding.UTF8) { Formatting = Formatting.Indented })
            {
                var xDocument = this.CreateDocument();
                xDocument.AddFirst(new XComment("DO NOT EDIT"));
                xDocument.AddFirst(
                    new XComment(string.Format(CultureInfo.InvariantCulture, "XML file automatically generated by {0} {1}.", "WorkVisual", "V8.0.0_Build5117")));
                xDocument.Save(xmlWriter);
            }
        }

        /// <summary>
        /// Gets the relative schema path.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>The relative schema path.</returns>
        private string GetRelativeSchemaPath(string filePath)
        {
            char[] separator = { System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar };
            var startIndex = filePath.IndexOf(@"Config:", StringComparison.OrdinalIgnoreCase) + @"Config:".Length;
            var splitIndex =
                filePath.Substring(startIndex + 1).Split(separator).Length;

            var relativePath = string.Empty;
            for (var index = 0; index < splitIndex - 1; index++)
            {
                relativePath += @"../";
            }

            return relativePath + @"System/Common/Schemes/";
        }
    }
}
