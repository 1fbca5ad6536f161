/*
 * Abstract base for document providers that present files as text editor models. Opening reads a
 * whole stream into memory, detects and strips a byte order mark in GetStreamEncodingByteArray,
 * and decodes the rest into a LandaliaTextEditorModel that remembers the encoding. Saving writes
 * the model text back in that encoding, or in Encoding.Default for a plain TextEditorModel.
 * Subclasses supply the URI-based open, save, update and write-access methods, and Close with save
 * set routes to the URI-based save. Setting Site calls the OnSiteInitialized hook, and
 * FireDocumentClosed raises DocumentClosed for subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using Syritia.Documents;
using Syritia.Text;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.DocumentProviders
{
    public abstract class DocumentProviderBase : ILandaliaDocumentProvider
    {
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
        private ISite site;

        #region IDocumentProvider2 Members

        /// <summary>
        /// Each assignment, including a repeated or null one, runs OnSiteInitialized after the
        /// field is stored, so overrides can already read Site.
        /// </summary>
        public ISite Site
        {
            get { return site; }
            set
            {
                site = value;

                OnSiteInitialized();
            }
        }

        /// <summary>
        /// Saving goes through the subclass's URI-based SaveDocument with the document's current
        /// Data. When save is false nothing is written.
        /// </summary>
        public virtual void Close(IDocument2 document, bool save)
        {
            if (save)
                SaveDocument(document.Uri, document.DocumentType, document.Data);
        }

        public virtual void Close(IDocument2 document)
        {
            Close(document, false);
        }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Both IsOpen overloads throw NotImplementedException unless a subclass overrides them.
        /// </summary>
        public virtual bool IsOpen(IDocument2 document)
        {
            throw new NotImplementedException();
        }

        public virtual bool IsOpen(Uri uri)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The stream is read to its end but not closed here, so the caller keeps ownership. Text
        /// without a byte order mark is decoded with Encoding.Default.
        /// </summary>
        public object OpenDocument(Stream stream, string documentType)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            if (documentType == null)
                throw new ArgumentNullException("documentType");

            Encoding streamEncoding;
            var textData = GetStreamEncodingByteArray(GetBytes(stream), out streamEncoding);
            OutputWindow.Info("Opening documentType '{0}' with {1}", documentType, streamEncoding.WebName);
            return new LandaliaTextEditorModel(streamEncoding.GetString(textData), streamEncoding);
        }

        public virtual void RegisterDocument(IDocument2 document)
        {
        }

        public abstract object OpenDocument(Uri uri, string documentType, bool writeAccess, out bool writeAccessAllowed);

        /// <summary>
        /// Data that is not a TextEditorModel raises InvalidDataException. Disposing the writer
        /// closes the stream. An encoding with a preamble, such as Encoding.UTF8, writes its byte
        /// order mark first.
        /// </summary>
        public virtual void SaveDocument(Stream stream, string documentType, object data)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            if (documentType == null)
                throw new ArgumentNullException("documentType");

            var textModel = data as TextEditorModel;
            if (textModel == null)
                throw new InvalidDataException("Could not save the document, because the dataObject is no TextEditorModel");

            var fileEncoding = Encoding.Default;
            var landaliaEditorModel = textModel as LandaliaTextEditorModel;

            if (landaliaEditorModel != null)
            {
                fileEncoding = landaliaEditorModel.Encoding;
            }

            using (var streamWriter = new StreamWriter(stream, fileEncoding))
            {
                streamWriter.Write(textModel.Text);
            }
        }

        public abstract bool RequestWriteAccess(IDocument2 document);

        public abstract void SaveDocument(Uri uri, string documentType, object data);

        /// <summary>
        /// Throws NotImplementedException unless overridden.
        /// </summary>
        public virtual object UpdateDocument(IDocument2 document)
        {
            throw new NotImplementedException();
        }

        public abstract void UpdateDocument(Uri uri, string documentType, object data);

        public virtual void UpdateDocument(Stream stream, string documentType, object data)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            if (documentType == null)
                throw new ArgumentNullException("documentType");
            if (data == null)
                throw new ArgumentNullException("data");

            // Data of any other type is left unchanged without an error.
            if (!(data is TextEditorModel))
                return;

            var textModel = (TextEditorModel) data;
            string fileContent;

            // The reader detects its own encoding from a byte order mark, falling back to the
            // model's encoding when it has one. Disposing it closes the stream.
            var landaliaEditorModel = textModel as LandaliaTextEditorModel;
            var readEncoding = landaliaEditorModel != null ? landaliaEditorModel.Encoding : Encoding.UTF8;
            using (var streamReader = new StreamReader(stream, readEncoding, true))
            {
                fileContent = streamReader.ReadToEnd();
            }

            textModel.Text = fileContent;
        }

        #endregion

        #region IDocumentProvider Members

        public event EventHandler Disposed;
        public event EventHandler<DocumentClosedEventArgs> DocumentClosed;

        #endregion

        protected virtual void FireDocumentClosed(IDocument2 document)
        {
            if (this.DocumentClosed != null)
            {
                this.DocumentClosed(this, new DocumentClosedEventArgs(document));
            }
        }

        /// <summary>
        /// Checks byte order marks in a fixed order and returns the bytes after the mark. The FF FE
        /// 00 00 test sits inside the FF FE branch, so the four-byte UTF-32 little-endian mark is
        /// recognised before falling back to UTF-16. Example: EF BB BF 41 gives UTF-8 and the
        /// single byte 41. An empty buffer gives UTF-8 and an empty array. Bytes with no known mark
        /// keep Encoding.Default and are returned whole.
        /// </summary>
        protected byte[] GetStreamEncodingByteArray(List<byte> buffer, out Encoding streamEncoding)
        {
            streamEncoding = Encoding.Default;
            var offset = 0;
            if (buffer.Count == 0)
            {
                streamEncoding = Encoding.UTF8;
            }
            else if (buffer.Count >= 3 && buffer[0] == 0xEF && buffer[1] == 0xBB && buffer[2] == 0xBF)
            {
                streamEncoding = Encoding.UTF8;
                offset = 3;
            }
            else if (buffer.Count >= 2 && buffer[0] == 0xFF && buffer[1] == 0xFE)
            {
                if (buffer.Count >= 4 && buffer[2] == 0x00 && buffer[3] == 0x00)
                {
                    streamEncoding = Encoding.UTF32;
                    offset = 4;
                }
                else
                {
                    streamEncoding = Encoding.Unicode;
                    offset = 2;
                }
            }
            else if (buffer.Count >= 2 && buffer[0] == 0xFE && buffer[1] == 0xFF)
            {
                streamEncoding = Encoding.BigEndianUnicode;
                offset = 2;
            }
            else if (buffer.Count >= 4 && buffer[0] == 0 && buffer[1] == 0 && buffer[2] == 0xFE && buffer[3] == 0xFF)
            {
                // Big-endian UTF-32 with a byte order mark, matching the 00 00 FE FF prefix.
                streamEncoding = new UTF32Encoding(true, true);
                offset = 4;
            }
            else if (buffer.Count >= 3 && buffer[0] == 0x2B && buffer[1] == 0x2F && buffer[2] == 0x76)
            {
                streamEncoding = Encoding.UTF7;
                offset = 3;
            }
            if (offset == 0)
            {
                return buffer.ToArray();
            }
            var textData = new byte[buffer.Count - offset];
            buffer.CopyTo(offset, textData, 0, textData.Length);
            return textData;
        }

        /// <summary>
        /// Collects the stream one byte at a time, from its current position, until ReadByte
        /// returns -1.
        /// </summary>
        private static List<byte> GetBytes(Stream stream)
        {
            var buffer = new List<byte>();
            while (true)
            {
                var charAsInt = stream.ReadByte();
                if (charAsInt == -1)
                    break;
                var c = (byte) charAsInt;
                buffer.Add(c);
            }
            return buffer;
        }

        /// <summary>
        /// Hook called by the Site setter; it does nothing unless overridden.
        /// </summary>
        protected virtual void OnSiteInitialized()
        {
        }
    }
}
