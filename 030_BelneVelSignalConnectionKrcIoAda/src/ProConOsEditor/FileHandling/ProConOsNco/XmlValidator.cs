/*
 * Validates XML text against the schema named in the root element's noNamespaceSchemaLocation
 * attribute, choosing the schema for the controller version through SchemaSetProvider. Results are
 * not returned; every problem is reported through the ValidationError event. Both XML parse errors
 * and schema violations become XmlValidationErrorEventArgs, with line information where it is
 * available. A document whose root has no such attribute raises no event at all. Validate uses the
 * provider passed to the constructor directly.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.FileHandling.ProConOsNco
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Schema;
    using JetBrains.Annotations;
    using BelneVel.CoreUtil.Attributes;

    /// <summary>
    /// Validator class for XML validation.
    /// </summary>
    [ExcludeFromAutomaticTest]
    public class XmlValidator
    {
        /// <summary>
        /// Passed to the provider so it picks schema entries whose folder version matches this
        /// version's major and minor.
        /// </summary>
        private readonly Version controllerVersion;
        private string schemaDirectory;
        private SchemaSetProvider schemaSetProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlValidator"/> class.
        /// </summary>
        /// <param name="schemaSetProvider">The schema set provider.</param>
        /// <param name="controllerVersion">The controller version.</param>
        /// <exception cref="ArgumentNullException">schemaSetProvider.</exception>
        public XmlValidator([NotNull] SchemaSetProvider schemaSetProvider, Version controllerVersion)
        {
            // The fields are assigned before the null check, but a null provider still makes the
            // constructor throw, so no instance is created with it.
            this.schemaSetProvider = schemaSetProvider;
            this.controllerVersion = controllerVersion;
            if (schemaSetProvider == null)
            {
                throw new ArgumentNullException("schemaSetProvider");
            }
        }

        /// <summary>
        /// Occurs when [validation error].
        /// </summary>
        public event EventHandler<XmlValidationErrorEventArgs> ValidationError;

        /// <summary>
        /// Gets or sets the schema directory.
        /// </summary>
        /// <value>
        /// The schema directory.
        /// </value>
        public string SchemaDirectory
        {
            get
            {
                // The path is computed lazily. If GetDirectoryName yields null, the field stays
                // null and is computed again on the next get.
                if (schemaDirectory == null)
                {
                    string entryFolder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                    if (entryFolder != null)
                    {
                        schemaDirectory = Path.Combine(entryFolder, "Schemes");
                    }
                }

                return schemaDirectory;
            }

            set
            {
                schemaDirectory = value;
            }
        }

        /// <summary>
        /// Gets or sets the schema set provider.
        /// </summary>
        /// <value>
        /// The schema set provider.
        /// </value>
        public SchemaSetProvider SchemaSetProvider
        {
            get
            {
                // The fallback provider receives SchemaDirectory, a folder, as its zip path. It is
                // only reached after the setter has stored null, since the constructor rejects
                // null.
                return schemaSetProvider ?? (schemaSetProvider = new SchemaSetProvider(SchemaDirectory));
            }

            set
            {
                schemaSetProvider = value;
            }
        }

        /// <summary>
        /// Determines whether the specified element has scheme.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>
        /// <c>true</c> if the specified element has scheme; otherwise, <c>false</c>.
        /// </returns>
        public bool HasScheme(XDocument element)
        {
            string schemaName;
            // Same check as the overload below, with the schema name discarded.
            return this.HasScheme(element, out schemaName);
        }

        /// <summary>
        /// Determines whether the specified element has scheme.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="schemaName">Name of the schema.</param>
        /// <returns>
        /// <c>true</c> if the specified element has scheme; otherwise, <c>false</c>.
        /// </returns>
        public bool HasScheme(XDocument element, out string schemaName)
        {
            schemaName = null;
            try
            {
                // Only the root's attributes are inspected, matched by local name alone, so the
                // attribute counts whatever its namespace prefix. The first match wins. The folder
                // part is stripped, for example "xsd/Config.xsd" becomes "Config.xsd". Any
                // exception during the check counts as no schema.
                if (element.Root != null)
                {
                    foreach (XAttribute xAttribute in element.Root.Attributes())
                    {
                        var isScheme = xAttribute.Name.LocalName == "noNamespaceSchemaLocation";
                        if (isScheme)
                        {
                            schemaName = Path.GetFileName(xAttribute.Value);
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Validates the specified XML text.
        /// </summary>
        /// <param name="xmlText">The XML text.</param>
        public void Validate(string xmlText)
        {
            try
            {
                XDocument xroot;
                using (XmlReader reader = XmlReader.Create(new StringReader(xmlText)))
                {
                    // MoveToContent skips the declaration and whitespace before the root.
                    // SetLineInfo lets each validated node expose its position to
                    // OnValidationEventHandler.
                    reader.MoveToContent();
                    xroot = XDocument.Load(reader, LoadOptions.SetLineInfo);
                }

                string schemaFile;
                if (this.HasScheme(xroot, out schemaFile))
                {
                    // The schema set, including any schemas it includes, comes from the provider's
                    // zip for the controller version.
                    XmlSchemaSet set = this.schemaSetProvider.GetSchemaSet(schemaFile, this.controllerVersion);
                    xroot.Validate(set, this.OnValidationEventHandler);
                }
            }
            catch (XmlException exc)
            {
                // Only XmlException is caught here; any other exception leaves Validate to the
                // caller. A LineNumber of 0 means the parser reported no position.
                if (exc.LineNumber > 0)
                {
                    FieldInfo fi = typeof(XmlException).GetField(
                                                                 "args",
                                                                 BindingFlags.Instance | BindingFlags.NonPublic);
                    if (fi != null)
                    {
                        var arguments = fi.GetValue(exc) as string[];
                        int line;
                        if (arguments != null && arguments.Length == 3 && int.TryParse(arguments[1], out line))
                        {
                            int column = arguments[0].Length + 2;
                            this.RaiseValidationError(new XmlValidationErrorEventArgs(exc.Message, new LineInfo(line, -1), column));
                        }
                    }

                    // This event is raised whatever the reflection step found, using the
                    // exception's own line and position.
                    this.RaiseValidationError(new XmlValidationErrorEventArgs(exc.Message, new LineInfo(exc.LineNumber, exc.LinePosition)));
                }
                else
                {
                    // LineInfo(false) reports HasLineInfo as false, which the serializer's error
                    // handler ignores.
                    this.RaiseValidationError(new XmlValidationErrorEventArgs(exc.Message, new LineInfo(false)));
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:ValidationError" /> event.
        /// </summary>
        /// <param name="e">The <see cref="XmlValidationErrorEventArgs"/> instance containing the event data.</param>
        protected virtual void RaiseValidationError(XmlValidationErrorEventArgs e)
        {
            // The handler is copied to a local so that an unsubscribe on another thread cannot
            // turn it null between the check and the call.
            var handler = this.ValidationError;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnValidationEventHandler(object sender, ValidationEventArgs e)
        {
            var lineInfo = sender as IXmlLineInfo;
            // The sender is the node being validated. Nodes loaded with SetLineInfo carry their
            // position; otherwise the event holds the message only.
            this.RaiseValidationError(lineInfo != null ? new XmlValidationErrorEventArgs(e.Message, lineInfo) : new XmlValidationErrorEventArgs(e.Message));
        }

        /// <summary>
        /// A minimal IXmlLineInfo. When built with false, it reports no line information, and
        /// LineNumber and LinePosition stay 0.
        /// </summary>
        private class LineInfo : IXmlLineInfo
        {
            private readonly bool hasInfo;

            public LineInfo(bool hasInfo)
            {
                this.hasInfo = hasInfo;
            }

            public LineInfo(int line, int column)
            {
                this.hasInfo = true;
                this.LineNumber = line;
                this.LinePosition = column;
            }

            public bool HasLineInfo()
            {
                return this.hasInfo;
            }

            public int LineNumber { get; private set; }

            public int LinePosition { get; private set; }
        }
    }
}
