/*
 * Document provider for files on the local file system, working on a URI's LocalPath. Opening
 * checks that the file exists, reports its read-only attribute as the write-access result, and
 * decodes the content through the base class. Saving first copies the live text of any open editor
 * for that URI into the model. It then rewrites the file in the model's encoding, clearing a
 * Hidden attribute for the duration. Write-access requests are always refused.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using Syritia.Documents;

namespace BelneVel.AtomsServices.DocumentProviders
{
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Reviewed.")]
    public class FileSystemDocumentProvider : DocumentProviderBase
    {
        public IUIFramework2 UIFramework2
        {
            get { return TheApplication.GetEssentialService<IUIFramework2>(); }
        }

        #region IDocumentProvider2 Members

        public override object OpenDocument(Uri uri, string documentType, bool writeAccess, out bool writeAccessAllowed)
        {
            var fileName = uri.LocalPath;
            writeAccessAllowed = true;

            var fileInfo = new FileInfo(fileName);
            if (!fileInfo.Exists)
                throw new FileNotFoundException(string.Format("The file {0} was not found!", fileName));

            // A file with the read-only attribute opens with writeAccessAllowed false. The file
            // stream is closed once the model has been built.
            writeAccessAllowed = !fileInfo.IsReadOnly;
            using (var fileStream = File.OpenRead(fileName))
            {
                return OpenDocument(fileStream, documentType);
            }
        }

        public override bool RequestWriteAccess(IDocument2 document)
        {
            return false;
        }

        public override void SaveDocument(Uri uri, string documentType, object data)
        {
            // Pulls the current editor text into the model before writing, so unsaved edits in the
            // editor are what gets written.
            UpdateDocument(uri, documentType, data);

            var fileInfo = new FileInfo(uri.LocalPath); 
            // The full attribute set is captured so it can be written back unchanged after the
            // save when Hidden had to be cleared.
            var originalFileAttributes = fileInfo.Attributes;
            bool resetHiddenFlag = false;
            if (fileInfo.Exists && (originalFileAttributes & FileAttributes.Hidden) == FileAttributes.Hidden)
            {
                //remove the hidden attribute, it is not possible to save to a hidden file.
                fileInfo.Attributes &= ~FileAttributes.Hidden;
                resetHiddenFlag = true;
            }

            // FileMode.Create truncates an existing file or creates a new one.
            using (var stream = new FileStream(uri.LocalPath, FileMode.Create, FileAccess.ReadWrite))
            {
                SaveDocument(stream, documentType, data);
            }

            //if file was changed to be hidden add the attribute back, when file was opened
            if (resetHiddenFlag)
               fileInfo.Attributes = originalFileAttributes;
           
        }

        
        /// <summary>
        /// Accepts only LandaliaTextEditorModel and writes in the model's encoding; disposing the
        /// writer closes the stream.
        /// </summary>
        public override void SaveDocument(Stream stream, string documentType, object data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            var editorContent = data as LandaliaTextEditorModel;

            if (editorContent != null)
            {
                using (var writer = new StreamWriter(stream,editorContent.Encoding))
                {
                    writer.Write(editorContent.Text);
                    writer.Flush();
                    writer.Close();
                }
            }
            else
            {
                throw new ArgumentException("Data must be of type LandaliaTextEditorModel");
            }
        }

        public override void UpdateDocument(Uri uri, string documentType, object data)
        {
            // Every editor frame showing this exact URI has its text copied into its document's
            // model. Frames with other controls or model types are skipped.
            foreach (var editorFrame in UIFramework2.Editors)
            {
                if (editorFrame.Document != null && editorFrame.Document.Uri == uri)
                {
                    var doc = editorFrame.Document;

                    var editor = editorFrame.Control as Syritia.Text.ITextEditor;
                    var editorContent = doc.Data as LandaliaTextEditorModel;

                    if (editor != null && editorContent != null)
                    {
                        editorContent.Text = editor.Text;
                    }
                }
            }
        }

        public override void UpdateDocument(Stream stream, string documentType, object data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            var editorContent = data as LandaliaTextEditorModel;

            if (editorContent != null)
            {
                // The reader uses its default UTF-8 decoding with byte order mark detection, not
                // the model's Encoding. It is not disposed, so the stream stays open.
                var readStream = new StreamReader(stream);
                var content = readStream.ReadToEnd();

                editorContent.Text = content;
            }
            else
            {
                throw new ArgumentException("Data must be of type LandaliaTextEditorModel");
            }
        }

        #endregion
    }
}
