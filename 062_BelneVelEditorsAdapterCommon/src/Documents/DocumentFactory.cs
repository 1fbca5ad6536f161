/*
 * Turns a file path into a document by trying sources in a fixed order. Operate paths become
 * read-only documents filled from a system module. After that, each registered document file
 * provider is asked, the extension is checked against the configured types unless forced, and then
 * an external archive file and finally a plain file-system file are tried. File-system documents
 * are read immediately so read errors surface at creation as DocumentOpenFailedException. A path
 * no source can resolve throws DocumentTypeNotSupportedException.
 */
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.DocumentProviders;
using BelneVel.EditorsAdapter.Common.Properties;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Krl2.Interfaces;
using Syritia.Documents;
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace BelneVel.EditorsAdapter.Common.Documents
{
    /// <summary>
    /// Implements the <see cref="IDocumentFactory"/> interface, providing a means to create documents.
    /// </summary>
    public class DocumentFactory : IDocumentFactory
    {
        private readonly IDocumentFactoryConfiguration configuration;
        private readonly IDocumentProvidersContainer documentProvidersContainer;

        /// <summary>
        /// Gets the <see cref="IFileProvider"/>.
        /// </summary>
        protected IFileProvider FileProvider { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentFactory"/> class.
        /// </summary>
        /// <param name="fileProvider">The file provider.</param>
        /// <param name="configuration">The document factory configuration.</param>
        public DocumentFactory([NotNull] IFileProvider fileProvider, [NotNull] IDocumentFactoryConfiguration configuration, IDocumentProvidersContainer documentProvidersContainer)
        {
            if (fileProvider == null)
            {
                throw new ArgumentNullException("fileProvider");
            }

            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            FileProvider = fileProvider;
            this.configuration = configuration;
            // The providers container is not null-checked and may be null.
            this.documentProvidersContainer = documentProvidersContainer;
        }

        /// <summary>
        /// Creates a new <see cref="IDocument2"/> object with the given file path. 
        /// </summary>
        public IDocument2 CreateDocument(string filePath, bool force)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }
            if (filePath == string.Empty)
            {
                throw new ArgumentException("filePath is empty.");
            }

            // Operate paths are handled before everything else, so they skip both the providers
            // and the supported-type check.
            if (filePath.IsOperate())
            {
                return new ReadOnlyDocument(filePath, GetOperateContent(filePath));
            }

            IExternalFile externalFile;
            FileInfo fileInfo;

            // A null container or list skips this pass. The first provider returning a non-null
            // document wins, so list order decides precedence.
            if (documentProvidersContainer?.DocumentFileProviders != null)
            {
                foreach (IDocumentFileProvider documentFileProvider in documentProvidersContainer.DocumentFileProviders)
                {
                    IDocument2 document = FileProvider.GetDocumentFile(documentFileProvider, filePath);
                    if (document != null)
                    {
                        return document;
                    }
                }
            }

            // The type check comes after the providers, so a provider can open types not listed in
            // configuration. Passing force skips only this check.
            if (!force && !CanCreateDocument(filePath))
            {
                // For example, "C:\r1\prog.SRC" gives ".src", which is formatted into the message
                // and carried by the exception.
                string documentType = GetDocumentType(filePath);
                string message = string.Format(CultureInfo.CurrentCulture, Resources.DocumentTypeNotSupported, documentType);
                throw new DocumentTypeNotSupportedException(message, documentType);
            }
            
            externalFile = FileProvider.GetExternalFile(filePath);
            if (externalFile != null)
            {
                return new ExternalFileDocument(externalFile);
            }

            fileInfo = FileProvider.GetFileSystem(filePath);
            if (fileInfo != null)
            {
                var document = new FileSystemDocument(fileInfo);
                // Reading here turns UnauthorizedAccessException and IOException from ReloadData
                // into DocumentOpenFailedException carrying the path. Any other exception type
                // propagates unchanged.
                try
                {
                    document.ReloadData();
                }
                catch (UnauthorizedAccessException exception)
                {
                    throw CreateExceptionReadingDataFailed(filePath, exception);
                }
                catch (IOException exception)
                {
                    throw CreateExceptionReadingDataFailed(filePath, exception);
                }

                return document;
            }

            // Reached when neither an external file nor a file URI could be produced from the
            // path; the exception carries no document type.
            throw CreateExceptionDocumentNotSupported(filePath);
        }

        public IDocument2 CreateDocument(string filePath)
        {
            // This overload always enforces the supported-type check.
            return CreateDocument(filePath, force: false);
        }

        public bool CanCreateDocument(string filePath)
        {
            string documentType = GetDocumentType(filePath);
            // The match is exact against the configured list, which holds lower-case entries; a
            // path without an extension gives an empty type.
            return configuration.SupportedDocumentTypes.Contains(documentType);
        }

        private static DocumentOpenFailedException CreateExceptionDocumentNotSupported(string filePath)
        {
            return new DocumentTypeNotSupportedException("Could not determine document type from uri.", documentType: null) {
                DataSourceUri = filePath
            };
        }

        private static DocumentOpenFailedException CreateExceptionReadingDataFailed(string filePath, Exception una)
        {
            return new DocumentOpenFailedException("Reading document's content from the given data source failed.", una) {
                DataSourceUri = filePath
            };
        }

        private string GetDocumentType(string filePath)
        {
            // Lowercases the extension including its dot, e.g. "Main.DAT" gives ".dat"; a path
            // with no extension gives an empty string.
            return Path.GetExtension(filePath).ToLowerInvariant();
        }
        private string GetOperateContent(string name)
        {
            // Disposing the reader also disposes the module stream. The text is read with
            // StreamReader's default UTF-8 handling.
            using (StreamReader sr = new StreamReader(FileProvider.GetSystemModule(name)))
            {
                return sr.ReadToEnd();
            }
        }
    }
}
