using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

using BelneVel.Editors.Properties;
using BelneVel.Editors.Xml.SchemaHandling;

using System.Diagnostics.CodeAnalysis;


/*
 * It would be much nicer if we don't use an IXmlLineInfo implementation at all here.  But currently because of limitations in XmlException we
 * can't do that.
 * 
 * See http://connect.microsoft.com/VisualStudio/feedback/details/660852/xmlexception-createmessage-should-be-flagged-as-internalstoopublic 
 * and http://www.microsoft.com/download/en/details.aspx?id=8571
 */

namespace BelneVel.Editors.Xml {
    using Resources = BelneVel.Editors.Properties.Resources;
    /// <summary>
    /// Validates editor text against the schema named in the root's noNamespaceSchemaLocation
    /// attribute. Parse and schema errors are reported only through ValidationError.
    /// </summary>
    public class XmlValidator : IXmlValidator {

        #region Fields

        private readonly Version controllerVersion;
        private string schemaDirectory;

        #endregion


        #region Constructors

        /// <summary>
        /// The fields are assigned before the check, but a null provider still throws, so no
        /// instance exists without one.
        /// </summary>
        public XmlValidator(ISchemaSetProvider schemaSetProvider, Version controllerVersion) {
            SchemaSetProvider = schemaSetProvider;
            this.controllerVersion = controllerVersion;

            if (schemaSetProvider == null) {
                throw new ArgumentNullException("schemaSetProvider");

                
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// This Event holds the Handlers of all objects which are interested in
        /// validation errors. These errors can come from a schema handling or manual
        /// </summary>
        public event EventHandler<XmlValidationErrorEventArgs> ValidationError;

        #endregion


        #region Properties

        /// <summary>
        /// The directory where the schema files are located
        /// </summary>
        public string SchemaDirectory {
            get {
                // Computed once and cached; if no directory can be derived it stays null and is
                // recomputed on the next read.
                if (schemaDirectory == null) {
                    string appLocation = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                    if (appLocation != null) {
                        schemaDirectory = Path.Combine(appLocation, "Schemes");
                    }
                }
                return schemaDirectory;
            }
            set { schemaDirectory = value; }
        }

        /// <summary>
        /// The schema provider being used
        /// </summary>
        public ISchemaSetProvider SchemaSetProvider { get; set; }

        #endregion


        #region Methods

        /// <summary>
        /// Determines whether the specified xml text contains an attribute with name
        /// "noNamespaceSchemaLocation".
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns><c>true</c> if the xml element contains this attribute; otherwise, <c>false</c>.</returns>
        public bool HasScheme(XDocument element) {
            string name;
            return HasScheme(element, out name);
        }

        /// <summary>
        /// Determines whether the specified xml text contains an attribute with name
        /// "noNamespaceSchemaLocation".
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="schemaName">Name of the schema.</param>
        /// <returns><c>true</c> if the xml element contains this attribute; otherwise, <c>false</c>.</returns>
        public bool HasScheme(XDocument element, out string schemaName) {
            // Only attributes of the root are looked at, matched by local name so any prefix
            // counts; the first match wins.
            schemaName = null;
            // The catch covers a null document and Path.GetFileName rejecting a value with invalid
            // path characters; both yield false.
            try {
                if (element.Root == null) {
                    return false;
                }

                foreach (XAttribute attribute in element.Root.Attributes()) {
                    if (attribute.Name.LocalName != "noNamespaceSchemaLocation") {
                        continue;
                    }

                    // Only the file name is kept, e.g. "xsd/Robot.xsd" gives "Robot.xsd".
                    schemaName = Path.GetFileName(attribute.Value);
                    return true;
                }
            } catch (Exception) {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Validates the specified xml text.
        /// </summary>
        /// <param name="xmlText">The XML text.</param>
        public void Validate(string xmlText) {
            try {
                XDocument doc;
                // A null xmlText throws from StringReader before the try's catch can apply, since
                // only XmlException is handled.
                using (XmlReader reader = XmlReader.Create(new StringReader(xmlText))) {
                    // Skips anything before the root element, so the loaded document starts at the
                    // root; line numbers still count from the start of the text.
                    reader.MoveToContent();
                    // SetLineInfo is required so each XObject passed as sender to the validation
                    // handler can report its position.
                    doc = XDocument.Load(reader, LoadOptions.SetLineInfo);
                }

                string schemaName;
                XmlSchemaSet schemaSet;

                // Without a schema reference, or if the set can't be loaded, only well-formedness
                // is checked.
                if (HasScheme(doc, out schemaName) && TryGetSchemaSet(schemaName, out schemaSet)) {
                    // With a handler given, schema errors are reported to it rather than thrown.
                    doc.Validate(schemaSet, OnValidationEventHandler);
                }
            } catch (XmlException ex) {
                RaiseValidationError(ex);
            }
        }

        /// <summary>
        /// Raises the validation error.
        /// </summary>
        /// <param name="ex">The ex.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Valid issue")]
        private void RaiseValidationError(XmlException ex) {

            // XmlException reports line 0 when it has no position; the error is then raised with a
            // LineInfo that says it has none.
            if (ex.LineNumber <= 0) {
                RaiseValidationError(new XmlValidationErrorEventArgs(ex.Message, new LineInfo(false)));
                return;
            }

            // Reads the exception's non-public args field by reflection. If the field is absent,
            // GetField returns null and only the plain line and position error below is raised.
            FieldInfo errorInfo = typeof(XmlException).GetField("args", BindingFlags.NonPublic | BindingFlags.Instance);
            if (errorInfo != null) {
                string[] args = errorInfo.GetValue(ex) as string[];
                int pos;

                if (args != null && args.Length == 3 && int.TryParse(args[1], out pos)) {
                    // Length is the first argument's length plus two characters.
                    int length = args[0].Length + 2;
                    RaiseValidationError(new XmlValidationErrorEventArgs(ex.Message, new LineInfo(pos, -1), length));
                }
            }
            RaiseValidationError(new XmlValidationErrorEventArgs(ex.Message, new LineInfo(ex.LineNumber, ex.LinePosition)));
        }

        /// <summary>
        /// Override to intercept every error before subscribers see it.
        /// </summary>
        protected virtual void RaiseValidationError(XmlValidationErrorEventArgs e) {
            ValidationError?.Invoke(this, e);
        }

        /// <summary>
        /// The sender is the node being validated; without line info the error is raised with no
        /// position.
        /// </summary>
        private void OnValidationEventHandler(object sender, ValidationEventArgs e) {
            IXmlLineInfo info = sender as IXmlLineInfo;

            var args = new XmlValidationErrorEventArgs(e.Message, info);

            RaiseValidationError(info != null ? args : new XmlValidationErrorEventArgs(e.Message));
        }

        /// <summary>
        /// Tries the get the specified <see cref="XmlSchemaSet"/>
        /// </summary>
        /// <param name="schemaName">Name of the schema to add.</param>
        /// <param name="schemas">The loaded <see cref="XmlSchemaSet"/>.</param>
        /// <remarks>Only the schema with the specified name and its Includes are returned, no prior available schemas are returned.</remarks>
        /// <returns><c>true</c> if a schema set is found <c>false</c> otherwise.</returns>
        private bool TryGetSchemaSet(string schemaName, out XmlSchemaSet schemas) {
            // Only XmlException is caught; any other exception from the provider reaches
            // Validate's caller.
            schemas = null;
            try {
                schemas = SchemaSetProvider.GetSchemaSet(schemaName, controllerVersion);
                return true;
            } catch (XmlException) {
                RaiseValidationError(new XmlValidationErrorEventArgs(string.Format(Resources.SchemaLoadingFailed, schemaName)));
                return false;
            }
        }

        #endregion


        #region Nested Types

        [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "Reviewed. Suppression is OK here.")]
        [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Reviewed. Suppression is OK here.")]
        internal class LineInfo : IXmlLineInfo {
            /// <summary>
            /// When false, LineNumber and LinePosition stay 0.
            /// </summary>
            private readonly bool hasInfo;

            public LineInfo(bool hasInfo) {
                this.hasInfo = hasInfo;
            }

            public LineInfo(int line, int column) {
                hasInfo = true;
                LineNumber = line;
                LinePosition = column;
            }


            #region Methods

            public bool HasLineInfo() {
                return hasInfo;
            }

            #endregion


            #region Properties

            public int LineNumber { get; private set; }

            public int LinePosition { get; private set; }

            #endregion


        }

        #endregion

    }
}
