using Syritia.Archive;
using Syritia.Documents;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

using Syritia.Text;
using Syritia.UIFramework;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.Logging;

using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;

namespace BelneVel.AtomsServices.DocumentProviders
{
    /// <summary>
    /// Tracks documents opened from the object store and keeps each registered document tied to its
    /// external file, so changes and deletes of that file reach the open editor.
    /// </summary>
    public class ObjectStoreDocumentProvider : DocumentProviderBase
    {
        #region Fields
        /// <summary>
        /// Maps each registered document to the domain object whose ObjectChanged event it listens
        /// to; an entry exists only while that handler is attached.
        /// </summary>
        private readonly IDictionary<IDocument2, IDomainObject> openDocuments = new Dictionary<IDocument2, IDomainObject>(10);
        #endregion Fields

        #region Properties
        public IObjectStore ObjectStore
        {
            get
            {
                return TheApplication.GetEssentialService<IObjectStore>();
            }
        }

        public IUIFramework2 UIFramework2
        {
            get
            {
                return TheApplication.GetEssentialService<IUIFramework2>();
            }
        }
        #endregion Properties

        #region Methods
        public override Object UpdateDocument(IDocument2 document)
		{
			// Documents that do not resolve to an archive file cannot be reloaded here and yield
			// null.
			IArchiveFile archiveFile = ExternalFilesUtilities.GetArchiveFile(document.Uri, ObjectStore);
			if (archiveFile == null)
			{
				return null;
			}

            LandaliaTextEditorModel openData = document.Data as LandaliaTextEditorModel;
            if (openData != null && openData.Encoding != null)
            {
                using (Stream stream = archiveFile.OpenRead())
                {
                    using (StreamReader reader = new StreamReader(stream, openData.Encoding))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }

            return this.Read(archiveFile);
        }

        public override void Close(IDocument2 document, bool saveBevoreClosing)
        {
            base.Close(document, saveBevoreClosing);

            // Only registered documents have a handler to detach and fire DocumentClosed; other
            // documents are closed by the base class alone.
            if (!openDocuments.ContainsKey(document))
            {
                return;
            }

            IDomainObject connectTo = openDocuments[document];
            // The handler is detached before the entry is removed so the file no longer keeps this
            // provider informed about a closed document.
            connectTo.ObjectChanged -= this.ExternalFileChanged;
            openDocuments.Remove(document);

            this.FireDocumentClosed(document);
        }

        /// <summary>
        /// Retrieves the dataObject, which is connected to the given uri
        /// </summary>
        /// <param name="uri">the uri of a archivefile</param>
        public override Object OpenDocument(Uri uri, String documentType, bool writeAccess, out bool writeAccessAllowed)
        {
            // Resolution order matters: archive file first, then subroutine description by local
            // path, then any object by the full uri string.
            IArchiveFile archiveFile = ExternalFilesUtilities.GetArchiveFile(uri, ObjectStore);
            //Wenn archiveFile != null ist es ein externalFile
            if (archiveFile != null)
            {
                LandaliaTextEditorModel dataObject;
                using (Stream stream = archiveFile.OpenRead())
                {
                    dataObject = (LandaliaTextEditorModel)this.OpenDocument(stream, documentType);
                    // The name is taken from the original uri string, so escaped characters stay
                    // as the caller wrote them.
                    dataObject.Name = Path.GetFileName(uri.OriginalString);
                }

                // Archive files are granted exactly the access that was asked for.
                writeAccessAllowed = writeAccess;
                return dataObject;
            }

            ICommandSubroutineDescription snipperbProvider = this.ObjectStore.ObjectManager.GetObject(uri.LocalPath) as ICommandSubroutineDescription;
            if (snipperbProvider != null)
            {
                // Only the first code snippet is edited; a description with no snippets throws
                // here.
                LandaliaTextEditorModel dataObject = new LandaliaTextEditorModel(snipperbProvider.CodeSnippets[0].Body);

                writeAccessAllowed = writeAccess;

                dataObject.Name = Path.GetFileName(uri.LocalPath);

                return dataObject;
            }

            IObject o = this.ObjectStore.ObjectManager.GetObject(uri.ToString());
            // Plain store objects always report write access, whatever was requested.
            writeAccessAllowed = true;
            return o;
		}

        /// <summary>
        /// Reads the data dataObject out of the archiveFile
        /// </summary>
        /// <param name="archiveFile">the archiveFile containing the data</param>
        /// <returns>the content of the archiveFile as string</returns>
        public String Read(IArchiveFile archiveFile)
        {
            if (archiveFile == null)
            {
                throw new ArgumentNullException("archiveFile");
            }

            using (Stream stream = archiveFile.OpenRead())
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public override Boolean IsOpen(Uri uri)
        {
            // Compares by uri, so two document instances for the same uri both count as open.
            foreach (IDocument2 document in openDocuments.Keys)
            {
                if (document.Uri == uri)
                {
                    return true;
                }
            }

            return false;
        }

        public override Boolean IsOpen(IDocument2 document)
        {
            return openDocuments.ContainsKey(document);
        }

        /// <summary>
        /// Connect the document and the corresponding externalfile using IDomainObject, if the document is registered
        /// </summary>
        /// <param name="document">the document to register</param>
        public override void RegisterDocument(IDocument2 document)
        {
            base.RegisterDocument(document);

            /* Only proceed if the document referes to an external file*/
            if (openDocuments.ContainsKey(document))
            {
                return;
            }

            IExternalFile externalFile = ExternalFilesUtilities.GetExternalFile(TheApplication.GetEssentialService<IAtomsServices>(), document.Uri);

            // Documents that are not external files are registered with the base class only.
            if (externalFile == null)
            {
                return;
            }

            externalFile.ObjectChanged += this.ExternalFileChanged;
            openDocuments.Add(document, externalFile);
        }

        /// <summary>
        /// Not supported!
        /// The true here ist, that the method is not implemented
        /// </summary>
        /// <param name="document">the document a write access is expected</param>
        /// <returns>false</returns>
        public override Boolean RequestWriteAccess(IDocument2 document)
        {
            // Always refuses, so callers cannot upgrade a read-only document through this
            // provider.
            return false;
        }

        /// <summary>
        /// Saves the dataObject into the archiveFile addressed by the uri
        /// This method should never be called. The save process is provided by the ExternalFileSaveCommandProvider
        /// </summary>
        /// <param name="uri">uri of archive file object</param>
        /// <param name="data">an object containing the data to save</param>
        public override void SaveDocument(Uri uri, String documentType, object data)
        {
            // Subroutine descriptions are written back into the object store instead of to an
            // archive file.
            if (documentType == ".krl")
            {
                SaveSubroutineDescription(uri, data);
                return;
            }

            LandaliaTextEditorModel _data = data as LandaliaTextEditorModel;
            if (_data == null)
            {
                MessageLogger.WriteError("General", "Could not save the document, because the dataObject is no TextEditorModel");
                return;
            }

            //Bestimme das abzuspeichernde ArchiveFile (passiert eigentlich auch schon beim VorÃ¼ber-
            //ladevorgang, für BusConfigs oder coregroups (andere Dateien treten wohl nicht auf))
            IArchiveFile archiveFile = ExternalFilesUtilities.GetArchiveFile(uri, ObjectStore);
            // Falls back to the uri last recorded on the model, which a rename or move updates in
            // ExternalFileChanged.
            if (archiveFile == null || ! archiveFile.Exists)
            {
                // We have already created a new archive file before open the document, so everything is fine!
                if (_data.CurrentUri == null)
                {
                    MessageLogger.WriteError("General", "Could not save the document, because the archiveFile was not found");
                    return;
                }

                archiveFile = ExternalFilesUtilities.GetArchiveFile(_data.CurrentUri, ObjectStore);
                if (archiveFile == null || ! archiveFile.Exists)
                {
                    MessageLogger.WriteError("General", "Could not save the document, because the archiveFile was not found");
                    return;
                }
            }

            String dataString = _data.Text;
            OutputWindow.Info("Saved documentType '{0}' with encoding '{1}'", documentType, _data.Encoding.WebName);
            // Writes with the encoding the document was read with, so saving keeps the file's
            // original encoding.
            using (StreamWriter writer = new StreamWriter(archiveFile.OpenWrite(), _data.Encoding))
            {
                writer.Write(dataString);
            }
        }

        public override void UpdateDocument(Uri uri, String documentType, object data)
        {
            //nix zu tun!
            //während des speicherns, wird alles durch ein Command im CommandKatalog erledigt
            //wird es auch nach dem Speichern, also während des Aktualisierungsvorgangs gebraucht, passiert da u.U. so was wie eine Race-Condition
            //ab bitte nicht eingecheckt werden, weil im NowOn-Dialog nen Save trotzdem noch gemacht werden muss (bzgl. Dateien aktualisieren)
        }
        
        /// <summary>
        /// Closes the first document bound to the file; the loop returns at once because Close
        /// changes the map.
        /// </summary>
        private void Close(IExternalFile externalFile)
        {
            foreach (KeyValuePair<IDocument2, IDomainObject> pair in openDocuments)
            {
                if (externalFile == pair.Value)
                {
                    this.Close(pair.Key, false);
                    return;
                }
            }
        }

        private void ExternalFileChanged(object sender, ObjectChangedEventArgs e)
        {
            IExternalFile ef = sender as IExternalFile;
            if (ef == null)
            {
                return;
            }
            switch (e.AlterationType)
            {
                // Property changes such as a rename or move update the stored uri and the editor
                // caption, so a later save still finds the file.
                case AlterationType.DynamicPropertiesChanged:
                    // This is called due to local modifications too...
                    foreach (KeyValuePair<IDocument2, IDomainObject> pair in openDocuments)
                    {
                        if (ef.Equals(pair.Value))
                        {
                            IDocument2 openDocument = pair.Key;
                            LandaliaTextEditorModel openData = openDocument.Data as LandaliaTextEditorModel;
                            if (openData != null)
                            {
                                openData.CurrentUri = ExternalFilesUtilities.CreateArchiveFileUri(ef.ArchiveFolderPath);
                            }
                            var editors = UIFramework2.Editors;
                            foreach (IEditorFrame2 editor in editors)
                            {
                                if (editor.Document != null)
                                {
                                    if (editor.Document.Equals(openDocument))
                                    {
                                        editor.Caption = EditorCaptionHelper.GetFrameCaption(ef);
                                        break;
                                    }
                                }
                            }

                            break;
                        }
                    }
                    break;
                case AlterationType.Deleted:
                    this.Close(ef);
                    break;
                case AlterationType.ContentChanged:
                    break;
                default:
                    // Any alteration type not handled above throws, so new types cannot pass by
                    // unnoticed.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void SaveSubroutineDescription(Uri uri, object data)
        {
            ICommandSubroutineDescription sn = this.ObjectStore.ObjectManager.GetObject(uri.LocalPath) as ICommandSubroutineDescription;
            if (sn == null)
            {
                return;
            }
            TextEditorModel editorModel = data as TextEditorModel;
            if (editorModel == null)
            {
                return;
            }
            // Only the first snippet body is overwritten, matching how OpenDocument read it.
            sn.CodeSnippets[0].Body = editorModel.Text;
        }
        #endregion Methods
    }
}
