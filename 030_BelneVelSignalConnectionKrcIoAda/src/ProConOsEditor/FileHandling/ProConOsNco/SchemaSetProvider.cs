namespace BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.FileHandling.ProConOsNco
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Schema;
    using JetBrains.Annotations;
    using BelneVel.CoreUtil.Attributes;
    using BelneVel.CoreUtil.IO.Compression.Zip;

    /// <summary>
    /// Provider class for schema
    /// </summary>
    [ExcludeFromAutomaticTest]
    public class SchemaSetProvider
    {
        private string schemaDirectory;

        /// <summary>
        /// Initializes a new instance of the <see cref="SchemaSetProvider"/> class.
        /// </summary>
        /// <param name="zipFilePath">The zip file path.</param>
        /// <exception cref="System.ArgumentNullException">
        /// zipFilePath
        /// </exception>
        public SchemaSetProvider([NotNull] string zipFilePath)
        {
            if (zipFilePath == null)
            {
                throw new ArgumentNullException("zipFilePath");
            }

            this.ZipFilePath = zipFilePath;
        }

        /// <summary>
        /// Occurs when [missing schema].
        /// </summary>
        public event EventHandler<IncludeMissingEventArgs> MissingSchema;

        /// <summary>
        /// Gets the schema set.
        /// </summary>
        /// <param name="schemaName">Name of the schema.</param>
        /// <param name="krcVersion">The KRC version.</param>
        /// <returns>
        /// An schema set.
        /// </returns>
        public XmlSchemaSet GetSchemaSet(string schemaName, Version krcVersion)
        {
            var set = new XmlSchemaSet();
            this.AddSchema(set, this.ZipFilePath, schemaName, krcVersion);
            return set;
        }

        /// <summary>
        /// Gets the schema directory.
        /// </summary>
        /// <value>
        /// The schema directory.
        /// </value>
        public string SchemaDirectory
        {
            get
            {
                if (this.schemaDirectory == null)
                {
                    var directorypath = Assembly.GetEntryAssembly().Location;
                    directorypath = Path.GetDirectoryName(directorypath);
                    this.schemaDirectory = Path.Combine(directorypath, "Schemes");
                }

                return this.schemaDirectory;
            }
        }

        /// <summary>
        /// Gets or sets the zip file path.
        /// </summary>
        /// <value>
        /// The zip file path.
        /// </value>
        public string ZipFilePath { get; private set; }

        /// <summary>
        /// Gets the schema.
        /// </summary>
        /// <param name="zipfile">The zipfile.</param>
        /// <param name="schema">The schema.</param>
        /// <param name="version">The version.</param>
        /// <returns>The Schema.</returns>
        public XmlSchema GetSchema(string zipfile, string schema, Version version)
        {
            // A revision below 1 is raised to int.MaxValue, so a version such as 8.3.3 matches
            // every archive entry of 8.3.3.x.
            Version short162016edversion = version.Revision < 1 ? new Version(version.Major, version.Minor, version.Build < 0 ? 0 : version.Build, int.MaxValue) : version;

            ZipEntry result = null;
            Version resultVersion = null;

            using (var zip = new ZipFile(zipfile))
            {
                foreach (ZipEntry entry in zip.Entries)
                {
                    bool isFile = (entry.Attributes & FileAttributes.Directory) != FileAttributes.Directory;
                    if (!isFile)
                    {
                        continue;
                    }

                    // Entries match by file name, with or without an added ".xsd", compared
                    // case-insensitively.
                    if (!entry.FileName.EndsWith("/" + schema, StringComparison.InvariantCultureIgnoreCase) &&
                        !entry.FileName.EndsWith("/" + schema + ".xsd", StringComparison.InvariantCultureIgnoreCase))
                    {
                        continue;
                    }

                    // The first path segment of an entry must parse as a Version; any other
                    // top-level folder name makes this constructor throw.
                    var entryVersion = new Version(entry.FileName.Split('/')[0]);
                    // Only entries with the same major and minor version as the controller are
                    // considered.
                    if (entryVersion.Major != short162016edversion.Major || entryVersion.Minor != short162016edversion.Minor)
                    {
                        continue;
                    }

                    // Among matching entries at or below the controller version, the highest one
                    // is kept, whatever the archive order.
                    if (entryVersion <= short162016edversion)
                    {
                        if (resultVersion == null || resultVersion < entryVersion)
                        {
                            result = entry;
                            resultVersion = entryVersion;
                        }
                    }
                    else
                    {
                        // Matching entries above the controller version are skipped.
                        continue;
                    }
                }

                if (result != null)
                {
                    using (var reader = XmlReader.Create(result.OpenReader()))
                    {
                        // The empty callback makes schema read errors silent instead of
                        // thrown.
                        return XmlSchema.Read(reader, this.Callback);
                    }
                }
            }

            // Null means no entry with a matching name and major.minor version exists in the
            // archive.
            return null;
        }

        /// <summary>
        /// Gets the schema set.
        /// </summary>
        /// <param name="schemaSet">The schema set.</param>
        /// <param name="zipFile">The zip file.</param>
        /// <param name="schemaName">Name of the schema.</param>
        /// <param name="krcVersion">The krc version.</param>
        /// <returns>The Schema.</returns>
        public XmlSchemaSet GetSchemaSet(XmlSchemaSet schemaSet, string zipFile, string schemaName, Version krcVersion)
        {
            XmlSchema schema = this.GetSchema(zipFile, schemaName, krcVersion);

            if (schema != null)
            {
                schemaSet.Add(schema);
                foreach (XmlSchemaInclude include in schema.Includes.OfType<XmlSchemaInclude>())
                {
                    string schemaLocation = include.SchemaLocation;
                    // Included schemas are looked up for the version passed in and in zipFile.
                    var version = krcVersion;
                    var set = this.AddSchema(new XmlSchemaSet(), zipFile, schemaLocation, version);
                    schemaSet.Add(set);
                }

                return schemaSet;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Determines whether the specified element has scheme.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="schemaName">name of schema.</param>
        /// <returns>validation result.</returns>
        public bool HasScheme(XElement element, out string schemaName)
        {
            schemaName = null;
            try
            {
                foreach (XAttribute xAttribute in element.Attributes())
                {
                    var hasScheme = xAttribute.Name.LocalName == "noNamespaceSchemaLocation";
                    if (hasScheme)
                    {
                        schemaName = Path.GetFileName(xAttribute.Value);
                        return true;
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
        /// Adds the named schema and, recursively, all of its includes from the same archive and
        /// version; each missing one raises MissingSchema.
        /// </summary>
        internal XmlSchemaSet AddSchema(XmlSchemaSet schemaSet, string zipFile, string schemaName, Version krcVersion)
        {
            XmlSchema schema = this.GetSchema(zipFile, schemaName, krcVersion);

            if (schema != null)
            {
                schemaSet.Add(schema);
                foreach (XmlSchemaInclude include in schema.Includes.OfType<XmlSchemaInclude>())
                {
                    string schemaLocation = include.SchemaLocation;
                    // An include cycle between schemas would recurse without end.
                    this.AddSchema(schemaSet, zipFile, schemaLocation, krcVersion);
                }
            }
            else
            {
                // A missing schema is reported through the event, not by an exception, and the set
                // is still returned.
                this.RaiseMissingSchema(schemaName);
            }

            return schemaSet;
        }

        /// <summary>
        /// Raises the missing schema.
        /// </summary>
        /// <param name="missingSchema">The missing schema.</param>
        protected virtual void RaiseMissingSchema(string missingSchema)
        {
            var handler = this.MissingSchema;
            if (handler != null)
            {
                handler(this, new IncludeMissingEventArgs(missingSchema));
            }
        }

        private void Callback(object sender, ValidationEventArgs e)
        {
        }
    }
}
