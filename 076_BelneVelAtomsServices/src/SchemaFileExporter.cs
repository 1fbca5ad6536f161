/*
 * Copies named schema files out of a zip archive into an export directory, which is first emptied
 * or created. When IncludeDependantSchemas is set, it reads each written file back and exports the
 * files named by its include elements the same way. Export resets a case-insensitive set of
 * handled names, which prevents duplicate copies and stops include cycles. The archive is opened
 * on first use and stays open across Export calls until Dispose. The entry for each name is
 * located by DefaultFileProvider using FirmwareVersion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Schema;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Diagnostics;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices
{
    /// <summary>
    /// Exports a schema resource file and all dependant schema resources from a schema zip file.
    /// </summary>
    internal class SchemaFileExporter : ISchemaFileExporter, IDisposable
    {
        private readonly string schemaZipFilePath;
        /// <summary>
        /// Names already handled in the current Export, including names that were not found. It is
        /// null until Export runs, and case-insensitive, so A.xsd and a.xsd count once.
        /// </summary>
        private HashSet<string> exportedSchemas;
        private ITraceLogger traceLogger;
        /// <summary>
        /// Opened lazily by GetOrOpenZipFile and shared by every later export until Dispose.
        /// </summary>
        private ZipFile zipFile;

        internal SchemaFileExporter([NotNull] string schemaZipFilePath)
        {
            if (schemaZipFilePath == null)
            {
                throw new ArgumentNullException("schemaZipFilePath");
            }

            this.schemaZipFilePath = schemaZipFilePath;
        }

        /// <summary>
        /// Gets or sets the firmware version directory the schema files are to be searched in.
        /// </summary>
        internal string FirmwareVersion { get; set; } = "999.999.999.999";

        /// <summary>
        /// Gets or sets the value defining whether to export dependant schemas too.
        /// </summary>
        internal bool IncludeDependantSchemas { get; set; } = true;

        /// <summary>
        /// Gets the trace logger.
        /// </summary>
        internal ITraceLogger TraceLogger
        {
            get
            {
                // The logger is created on first access and cached.
                return traceLogger ?? (traceLogger = LoggerFactory.GetLogger("BelneVel.MadaConfig"));
            }
        }

        /// <summary>
        /// Ensures the export directory exists and is empty.
        /// </summary>
        /// <param name="schemaDirectory">The schema export directory.</param>
        private static void EnsureExportDirectoryExistaAndIsEmpty(string schemaDirectory)
        {
            // Deletes subdirectories recursively and top-level files but keeps the directory
            // itself; a missing directory is created along with any missing parents.
            var schemaDir = new DirectoryInfo(schemaDirectory);
            if (schemaDir.Exists)
            {
                // recursively cleanup
                foreach (DirectoryInfo directory in schemaDir.GetDirectories())
                {
                    directory.Delete(true);
                }

                foreach (FileInfo file in schemaDir.GetFiles())
                {
                    file.Delete();
                }
            }
            else
            {
                Directory.CreateDirectory(schemaDirectory);
            }
        }

        public void Dispose()
        {
            // The null check allows Dispose before any export has opened the archive.
            zipFile?.Dispose();
        }

        public void Export(string exportDirectory, IEnumerable<string> schemaFileNames)
        {
            EnsureExportDirectoryExistaAndIsEmpty(exportDirectory);

            // Reset on each call because the directory was just emptied, so names written by an
            // earlier call must be exported again.
            exportedSchemas = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

            foreach (string schemaFileName in schemaFileNames)
            {
                ExportInternal(GetOrOpenZipFile(), schemaFileName, exportDirectory);
            }
        }

        /// <summary>
        /// Reads the schema back from the exported copy on disk, and the empty handler discards
        /// validation errors. Only XmlSchemaInclude entries are followed, not imports or redefines.
        /// Only the file name of each location is kept, so ../common/types.xsd is fetched from the
        /// zip as types.xsd and written flat into exportDirectory.
        /// </summary>
        private void ExportDependantSchemas(ZipFile schemaZipFile, string schemaPath, string exportDirectory)
        {
            XmlSchema xmlSchema;
            using (Stream schemaStream = File.OpenRead(schemaPath))
            {
                xmlSchema = XmlSchema.Read(schemaStream, (s, e) => { });
            }

            if (xmlSchema != null)
            {
                var includes = xmlSchema.Includes.OfType<XmlSchemaInclude>();
                foreach (var include in includes)
                {
                    if (!string.IsNullOrWhiteSpace(include.SchemaLocation))
                    {
                        string includedFileName = Path.GetFileName(include.SchemaLocation);

                        ExportInternal(schemaZipFile, includedFileName, exportDirectory);
                    }
                }
            }
        }

        /// <summary>
        /// Names are recorded before recursion, so if A includes B and B includes A, the inner
        /// lookup of A returns at once. Names that were not found are also recorded, so their
        /// warning is logged once per Export.
        /// </summary>
        private void ExportInternal(ZipFile schemaZipFile, string schemaFileName, string exportDirectory)
        {
            if (exportedSchemas.Contains(schemaFileName))
            {
                return;
            }

            using (Stream stream = DefaultFileProvider.GetSchemaFileStream(schemaZipFile, schemaFileName, FirmwareVersion))
            {
                if (stream == null)
                {
                    TraceLogger.Warning($"The schema file {schemaFileName} could not be found");
                    exportedSchemas.Add(schemaFileName);
                    return;
                }

                string destPath = Path.Combine(exportDirectory, schemaFileName);

                using (var fileStream = new FileStream(destPath, FileMode.Create))
                {
                    exportedSchemas.Add(schemaFileName);
                    StreamCopy.CopyStream(stream, fileStream);
                }

                TraceLogger.Debug($"The schema file {schemaFileName} was successfully exported to {destPath}.");

                if (IncludeDependantSchemas)
                {
                    // Read schema file to get dependant schema files
                    ExportDependantSchemas(schemaZipFile, destPath, exportDirectory);
                }
            }
        }

        private ZipFile GetOrOpenZipFile()
        {
            if (zipFile == null)
            {
                // Opens the archive from the path given at construction.
                zipFile = ZipFile.Read(schemaZipFilePath);
            }

            return zipFile;
        }
    }
}
