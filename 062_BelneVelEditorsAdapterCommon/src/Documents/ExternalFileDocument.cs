/*
 * Document backed by an external archive file, handing loading, saving, URI and read-only checks
 * to a handler that defaults to DefaultExternalFileHandler. Text is loaded lazily on the first
 * read of Data. Each reload copies the handler's detected encoding into the document's Encoding.
 */
using System;
using System.IO;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.DocumentProviders;
using BelneVel.Atoms.Device;
using JetBrains.Annotations;

namespace BelneVel.EditorsAdapter.Common.Documents
{
    /// <summary>
    /// Implements the <see cref="DocumentBase"/> class that represents an document consisting storable content such as KRL code etc.
    /// </summary>
    public class ExternalFileDocument: DocumentBase
    {
        private string data;

        private IExternalFileHandler handler;

        /// <summary>
        /// Gets the <see cref="IExternalFile"/> object that this document represents.
        /// </summary>
        public IExternalFile ExternalFile { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalFileDocument"/> class.
        /// </summary>
        /// <param name="externalFile"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public ExternalFileDocument([NotNull] IExternalFile externalFile)
        {
            if (externalFile == null)
            {
                throw new ArgumentNullException("externalFile");
            }

            ExternalFile = externalFile;
        }

        public override object Data
        {
            get
            {
                // Null means not loaded, so setting Data to null forces a fresh read from the file
                // on the next access.
                if (data == null)
                {
                    ReloadData();
                }

                return data;
            }

            set
            {
                // Only strings are accepted; any other non-null type throws InvalidCastException.
                data = (string) value;
            }
        }

        public override void ReloadData()
        {
            data = Handler.Load(ExternalFile);
            // Copied after Load so Encoding matches what the handler just detected.
            Encoding = Handler.Encoding;
        }

        public override string DocumentType
        {
            get
            {
                string documentType = Path.GetExtension(ExternalFile.ArchiveFolderPath);
                // Path.GetExtension yields null only for a null path. The result is lowercased,
                // e.g. ".SRC" becomes ".src".
                return documentType == null ? string.Empty : documentType.ToLowerInvariant();
            }
        }

        public override bool ReadOnly => Handler.IsReadOnly(ExternalFile);

        public override Uri Uri => Handler.GetUri(ExternalFile);

        protected override void SaveOverride()
        {
            // Reading Data loads the file first if nothing was loaded yet, so saving an untouched
            // document writes back its own content.
            Handler.Save(ExternalFile, Data.ToString());
        }
        internal IExternalFileHandler Handler
        {
            // Created on first use, so a handler assigned through the setter before that replaces
            // the default. The same handler instance keeps the last detected encoding across loads
            // and saves.
            get { return handler ?? (handler = new DefaultExternalFileHandler()); }
            set { handler = value; }
        }
    }
}
