using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

using JetBrains.Annotations;

using BelneVel.CoreUtil.IO.Compression.Zip;


namespace BelneVel.Editors.Xml.SchemaHandling {
    /// <summary>
    ///   This class provides <see cref="XmlSchemaSet"/>s which are contained in a zip archive. It checks the specified version with the versions
    ///   of the xml schemas so that only the schemas within the zip archive are used, which are nearest to the controller version.
    ///   <remarks>
    ///     The schemas within the zip archive has to be structured in the following way. Sub directories named after the 
    ///     different versions. Within these directories all schemas and includes for the specific version should
    ///     be available.
    ///   </remarks>
    /// </summary>
    public class ZipArchiveSchemaSetProvider : ISchemaSetProvider {

        #region Events

        /// <summary>
        ///   Occurs when include is missing some schema.
        /// </summary>
        public event EventHandler<IncludeMissingEventArgs> MissingSchema;

        #endregion

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="ZipArchiveSchemaSetProvider" /> class.
        /// </summary>
        /// <param name="zipFilePath">The zip file path.</param>
        /// <exception cref="ArgumentNullException">Thrown if <c>zipFilePath</c> is null.</exception>
        public ZipArchiveSchemaSetProvider([NotNull] string zipFilePath) {
            if (zipFilePath == null) {
                throw new ArgumentNullException("zipFilePath");
            }
            ZipFilePath = zipFilePath;
        }

        #endregion

        #region Properties

        /// <summary>
        ///   Gets the file path to the zip file.
        /// </summary>
        /// <value>The ZIP file path.</value>
        public string ZipFilePath { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the specified schema with the highest version but smaller or equal to the specified version from the specified zip file.
        /// </summary>
        /// <param name="zipfile">The zipfile.</param>
        /// <param name="schema">The schema.</param>
        /// <param name="version">The version of the schema.</param>
        /// <returns>The <see cref="XmlSchema"/> read from the matching entry if there is one; otherwise <c>null</c>.</returns>
        public XmlSchema GetSchema(string zipfile, string schema, Version version) {
            var pos = version.Revision < 1
                ? new Version(version.Major, version.Minor, version.Build, int.MaxValue)
                : version;

            ZipEntry matchingEntry = null;
            Version matchingVersion = null;
            using (var zipFile = new ZipFile(zipfile)) {

                foreach (ZipEntry entry in zipFile.Entries) {
                    // Directory entries never hold a schema.
                    if ((entry.Attributes & FileAttributes.Directory) == FileAttributes.Directory) {
                        continue;
                    }

                    // Matches case-insensitively, with or without ".xsd". The leading "/" means
                    // only files inside a version directory are considered, never files at the
                    // archive root.
                    if (!entry.FileName.EndsWith("/" + schema, StringComparison.InvariantCultureIgnoreCase)
                        && !entry.FileName.EndsWith("/" + schema + ".xsd", StringComparison.InvariantCultureIgnoreCase)) {
                        continue;
                    }

                    // The first path segment must parse as a Version with at least major and
                    // minor, e.g. "8.3" or "8.3.2"; anything else makes the constructor throw.
                    var tmp = new Version(entry.FileName.Split('/')[0]);

                    // major and minor versions of schema file and version to check are not the same -> ignore file
                    if (tmp.Major != pos.Major || tmp.Minor != pos.Minor) {
                        continue;
                    }

                    if (tmp <= pos) {
                        // Among entries not newer than the requested version, the highest one
                        // wins, whatever the archive order.
                        if (matchingVersion == null || matchingVersion < tmp) {
                            matchingEntry = entry;
                            matchingVersion = tmp;
                        }
                    }
                }
                // Read while the archive is still open. Null when no entry of the same
                // major.minor matched; callers treat that as a missing schema.
                if (matchingEntry != null) {
                    using (XmlReader reader = XmlReader.Create(matchingEntry.OpenReader())) {
                        return XmlSchema.Read(reader, Callback);
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Adds the schema with the specified name to the <paramref name="schemaSet"/>
        /// </summary>
        /// <param name="schemaSet">The schema set to add to.</param>
        /// <param name="zipFile">The zip file to read from.</param>
        /// <param name="schemaName">Name of the schema to add.</param>
        /// <param name="krcVersion">The controller version.</param>
        public XmlSchemaSet GetSchemaSet(XmlSchemaSet schemaSet, string zipFile, string schemaName, Version krcVersion) {
            XmlSchema schema = GetSchema(zipFile, schemaName, krcVersion);
            if (schema != null) {
                schemaSet.Add(schema);

                foreach (XmlSchemaInclude include in schema.Includes.OfType<XmlSchemaInclude>()) {
                    string includeName = include.SchemaLocation;
                    var versionedSchema = AddSchema(new XmlSchemaSet(), zipFile, includeName, krcVersion);
                    if (versionedSchema != null) {
                        schemaSet.Add(versionedSchema);
                    }
                }
                return schemaSet;
            }
            return null;
        }



        /// <summary>
        /// Always returns a new set, never null; it is empty when the schema itself is missing.
        /// </summary>
        public XmlSchemaSet GetSchemaSet(string schemaName, Version krcVersion) {
            var schemaSet = new XmlSchemaSet();
            AddSchema(schemaSet, ZipFilePath, schemaName, krcVersion);
            return schemaSet;
        }

        /// <summary>
        /// Same rule as XmlValidator.HasScheme, but applied to the given element's own attributes.
        /// A null element ends in the catch and gives false.
        /// </summary>
        public bool HasScheme(XElement element, out string schemaName) {
            schemaName = null;
            try {
                foreach (XAttribute attribute in element.Attributes()) {
                    if (attribute.Name.LocalName != "noNamespaceSchemaLocation") {
                        continue;
                    }

                    schemaName = Path.GetFileName(attribute.Value);
                    return true;
                }
            } catch (Exception) {
                return false;
            }
            return false;
        }


        /// <summary>
        /// Adds the schema with the specified name to the <paramref name="schemaSet"/>
        /// </summary>
        /// <param name="schemaSet">The schema set to add to.</param>
        /// <param name="zipFile">The zip file to read from.</param>
        /// <param name="schemaName">Name of the schema to add.</param>
        /// <param name="krcVersion">The controller version.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed. Suppression is OK here.")]
        internal XmlSchemaSet AddSchema(XmlSchemaSet schemaSet, string zipFile, string schemaName, Version krcVersion) {
            // Includes are resolved recursively against the same version as the schema that names
            // them.
            XmlSchema schema = GetSchema(zipFile, schemaName, krcVersion);
            if (schema != null) {
                schemaSet.Add(schema);

                foreach (XmlSchemaInclude include in schema.Includes.OfType<XmlSchemaInclude>()) {
                    string includeName = include.SchemaLocation;
                    AddSchema(schemaSet, zipFile, includeName, krcVersion);
                }
            } else {
                // A missing schema or include is reported by event rather than thrown, and
                // whatever was already found stays in the set.
                RaiseMissingSchema(schemaName);
            }
            return schemaSet;
        }

        protected virtual void RaiseMissingSchema(string missingSchema) {
            // Copied to a local so an unsubscribe between the check and the call cannot leave a
            // null to invoke.
            EventHandler<IncludeMissingEventArgs> handler = MissingSchema;
            if (handler != null) {
                handler(this, new IncludeMissingEventArgs(missingSchema));
            }
        }

        /// <summary>
        /// XmlSchema.Read sends schema errors to this handler instead of throwing; since the body
        /// is empty, those errors are dropped.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic",
            Justification = "Just to satisfy the Read() overload which expects an EventHandler as second paramter")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults",
            Justification = "Just to satisfy the Read() overload which expects an EventHandler as second paramter")]
        private void Callback(object sender, ValidationEventArgs e) { } // yeah it's a pain but it is necessary

        #endregion
    }
}
