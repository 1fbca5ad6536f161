/*
 * Reads and writes the text of an archive-backed external file, remembering the encoding found on
 * load so that a later save writes the file back in that encoding. Load opens the archive file and
 * lets EncodedStreamReader determine the encoding, starting from a default chosen by file kind.
 * The result is stored in Encoding, and Save calls Load first when no encoding is known yet.
 */
using System;
using System.IO;
using System.Text;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.DocumentProviders;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.Krl2;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.EditorsAdapter.Common.Documents
{
    internal class DefaultExternalFileHandler : IExternalFileHandler
    {
        public Encoding Encoding { get; set; }

        public string Load(IExternalFile file)
        {
            using (Stream stream = file.GetArchiveFile().OpenRead())
            {
                string content = EncodedStreamReader.ReadAll(stream, GetDefaultEncoding(file), out Encoding encoding);
                Encoding = encoding;
                return content;
            }
        }

        public void Save(IExternalFile file, string content)
        {
            if (Encoding == null)
            {
                // With no encoding known yet, Load is called only so that it sets Encoding; the
                // content it returns is discarded.
                Load(file);
            }

            using (var streamWriter = new StreamWriter(file.GetArchiveFile().OpenWrite(), Encoding))
            {
                streamWriter.Write(content);
            }
        }

        public Uri GetUri(IExternalFile file)
        {
            return ExternalFilesUtilities.CreateArchiveFileUri(file.ArchiveFolderPath);
        }

        public bool IsReadOnly(IExternalFile file)
        {
            IAccessRightsManager accessRightsManager = file.GetService<IAccessRightsManager>();
            // A file is read-only exactly when it is not writable for the current tool, as judged
            // through the file's own access rights manager.
            return !file.IsWritable(accessRightsManager, AFApplicationCore.TheApplication.CurrentToolGuid);
        }

        private Encoding GetDefaultEncoding(IExternalFile file)
        {
            // KRL files start from Encoding.Default. Every other file starts from UTF-8 that
            // writes no byte order mark and does not throw on invalid bytes.
            return file.ArchiveFolderPath.IsKrlFile() ? Encoding.Default : new UTF8Encoding(encoderShouldEmitUTF8Identifier: false, throwOnInvalidBytes: false);
        }
    }
}
