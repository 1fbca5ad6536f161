/*
 * Creates text editors and reads and writes their documents as UTF-8 text held in a
 * TextEditorModel. A language provider is found per document type by reading a configuration
 * section that maps types to component names, then caching the component behind each name. Each
 * document with open editors has a list of its frames and at most one registered model. UpdateData
 * copies editor text into the document's data, and TextChanged on a model reloads frames whose
 * text differs. When a document's last frame closes, both handlers are detached and its entries
 * removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.ComponentModel;
using System.Text;
using Syritia.Components;
using Syritia.Components.Design;
using Syritia.Documents;
using Syritia.Documents.Design;
using Syritia.Online;
using Syritia.UIFramework;

using static Syritia.Internal.Text.Tracing;

namespace Syritia.Text
{
    /// <summary>
    /// A factory for text editors.
    /// </summary>
    [SyritiaComponentConfiguration("Syritia.Text.LanguageProviderFactories", typeof(LanguageProviderFactoryConfiguration))]
    public class TextEditorFactory : SyritiaComponent, IEditorFactory2, IDocumentProvider2
    {
        
        /// <summary>
        /// An entry is created on the first CreateEditor call for a document and removed when its
        /// last frame closes.
        /// </summary>
        private Dictionary<IDocument2, List<IEditorFrame2>> editorFrames = new Dictionary<IDocument2, List<IEditorFrame2>>();
        /// <summary>
        /// Holds the first model seen for each document, together with its TextChanged
        /// subscription. It is cleared at the same time as editorFrames.
        /// </summary>
        private Dictionary<IDocument2, TextEditorModel> textEditorModels = new Dictionary<IDocument2, TextEditorModel>();
        private IUriResolverService uriResolverService = null;
        /// <summary>
        /// Built on first use from configuration. It maps document type to component name, and its
        /// lookups are case-sensitive.
        /// </summary>
        private Hashtable documentTypeToFactoryNameMap = null;
        /// <summary>
        /// Caches component instances per document type. A component that does not implement
        /// ILanguageProvider is still cached.
        /// </summary>
        private Hashtable documentTypeToFactoryInstanceMap = null;

        public TextEditorFactory()
        {
        }

        /// <summary>
        /// Returns null, after tracing an error, when the configuration section, the document type
        /// or the component cannot be found, or when the component is not an ILanguageProvider.
        /// </summary>
        private IServiceProvider createLanguageProvider(string documentType)
        {
            if (this.documentTypeToFactoryNameMap == null)
            {
                ISyritiaConfigurationService cs = this.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;
                if (cs != null)
                {
                    // Because CreateEditor lowercases the document type before calling this
                    // method, only entries whose DocumentType is lower case can be matched.
                    LanguageProviderFactoryConfiguration[] factories =
                        cs.ReadConfiguration("Syritia.Text.LanguageProviderFactories") as LanguageProviderFactoryConfiguration[];
                    if (factories != null)
                    {
                        this.documentTypeToFactoryNameMap = new Hashtable(factories.Length);
                        this.documentTypeToFactoryInstanceMap = new Hashtable(factories.Length);
                        // If two entries share a DocumentType, the later one overwrites the
                        // earlier one.
                        foreach (LanguageProviderFactoryConfiguration lp in factories)
                            this.documentTypeToFactoryNameMap[lp.DocumentType] = lp.ComponentName;
                    }
                    else
                    {
                        SyritiaText.TraceEvent(TraceEventType.Error, 0, "Missing configuration section for 'Syritia.Text.LanguageProviderFactories'!");
                        // The maps stay null, so the next call reads the configuration again.
                        return null;
                    }
                }
            }

            if (this.documentTypeToFactoryNameMap.ContainsKey(documentType) == false)
            {
                SyritiaText.TraceEvent(TraceEventType.Error, 0, "Unknown document type '{0}'!", documentType);
                return null;
            }

            if (this.documentTypeToFactoryInstanceMap.ContainsKey(documentType) == false)
            {
                // The component is fetched once per document type. A failed lookup is not cached,
                // so it is tried again on the next call.
                IComponent component = this.ComponentFramework.GetComponent((string)this.documentTypeToFactoryNameMap[documentType]);
                if (component != null)
                    this.documentTypeToFactoryInstanceMap[documentType] = component;
                else
                {
                    SyritiaText.TraceEvent(TraceEventType.Error, 0, "Cannot retrieve component '{0}'!",
                        (string)this.documentTypeToFactoryNameMap[documentType]);
                    return null;
                }
            }
            
            ILanguageProvider languageProvider = this.documentTypeToFactoryInstanceMap[documentType] as ILanguageProvider;
            if (languageProvider != null)
                return languageProvider.CreateLanguageProvider(documentType);

            SyritiaText.TraceEvent(TraceEventType.Error, 0, "Component '{0}' does not implement the interface 'Syritia.Text.ILanguageProvider'!",
                                            this.documentTypeToFactoryNameMap[documentType]);
            return null;
        }

        #region IEditorFactory2 members

        public override IEnumerable Commands
        {
            get
            {
                // A new array of command objects is built each time this property is read.
                return new Command[] 
					{
						new Internal.Text.SaveCommand(),

						//Commands for TextEditor

						//Edit
						new Internal.Text.GenericCommand("Edit.TabifySelection", "TabifySelection"),		
						new Internal.Text.GenericCommand("Edit.UntabifySelection", "UntabifySelection"),
						new Internal.Text.GenericCommand("Edit.CommentSelection", "CommentSelection"),	
						new Internal.Text.GenericCommand("Edit.UncommentSelection", "UncommentSelection"),
						new Internal.Text.GenericCommand("Edit.MakeUpperCase" , "MakeUppercase"),		
						new Internal.Text.GenericCommand("Edit.MakeLowerCase", "MakeLowercase"),	

						//Bookmark
						new Internal.Text.GenericCommand("Edit.Bookmark.Toggle", "BookmarkToggle"),		
						new Internal.Text.GenericCommand("Edit.Bookmark.Next", "BookmarkNext"),
						new Internal.Text.GenericCommand("Edit.Bookmark.Previous", "BookmarkPrevious"),
						new Internal.Text.GenericCommand("Edit.Bookmark.Clear", "BookmarkClear"),			

						//Outlining
						new Internal.Text.GenericCommand("Edit.Outlining.CollapseAll", "CollapseAll"),
						new Internal.Text.GenericCommand("Edit.Outlining.ExpandAll", "ExpandAll"),							
						new Internal.Text.GenericCommand("Edit.Outlining.OutliningOn", "SwitchCollapsingOn"),
						new Internal.Text.GenericCommand("Edit.Outlining.OutliningOff", "SwitchCollapsingOff"),	
						new Internal.Text.GenericCommand("Edit.Outlining.ToggleOutlining", "ToggleLineCollapsing"),

						//Edit Commands
						new Internal.Text.GenericCommand("Edit.Cut", "Cut" , "CanCut"),			 
						new Internal.Text.GenericCommand("Edit.Copy", "Copy", "CanCopy"),
						new Internal.Text.GenericCommand("Edit.Paste" , "Paste" , "CanPaste"),
						new Internal.Text.GenericCommand("Edit.Delete" , "DeleteSelection" , "CanDelete"),
						new Internal.Text.GenericCommand("Edit.SelectAll" , "SelectAll"),
						new Internal.Text.GenericCommand("Edit.Undo" , "Undo" , "CanUndo"),  
						new Internal.Text.GenericCommand("Edit.Redo" , "Redo" , "CanRedo"),			
						new Internal.Text.GenericCommand("Edit.GoTo", "ShowGoToDialog"),

						// Other commands
						new Internal.Text.GenericCommand("View.ZoomIn", "ZoomIn", "CanZoomIn"),
						new Internal.Text.GenericCommand("View.ZoomOut", "ZoomOut", "CanZoomOut"),
						new Internal.Text.GenericCommand("View.ZoomDefault", "SetDefaultZoom"),

						// Online commands
						new Internal.Text.GenericCommand("Online.ToggleBreakpoint", "ToggleBreakpoint", "CanToggleBreakpoint"),
						new Internal.Text.GenericCommand("Online.EnableDisableBreakpoint", "EnableDisableBreakpoint", "CanEnableDisableBreakpoint"),
						new Internal.Text.GenericCommand("Online.StepInto", "StepInto", "CanStepInto"),
						new Internal.Text.GenericCommand("Online.StepOut", "StepOut", "CanStepOut"),
						new Internal.Text.GenericCommand("Online.StepOver", "StepOver", "CanStepOver"),
						new Internal.Text.GenericCommand("Online.RunToCursor", "RunToCursor", "CanRunToCursor"),
						new Internal.Text.GenericCommand("Online.SetNextStatement", "SetNextStatement", "CanSetNextStatement"),
						new Internal.Text.GenericCommand("Online.ShowNextStatement", "ShowCurrentStatement", "CanShowCurrentStatement"),
						new Internal.Text.GenericCommand("Edit.AddToWatchWindow", "AddToWatchWindow", "CanAddToWatchWindow"),
						new Internal.Text.GenericCommand("Edit.Find", "FindDialog"),
						new Internal.Text.GenericCommand("Edit.Replace", "ReplaceDialog")
					};
            }
        }

        public IEditorFrame2 CreateEditor(string documentType, IDocument2 document)
        {
            if (documentType == null)
                throw new ArgumentNullException("documentType");
            if (document != null && document.Data != null && (document.Data is TextEditorModel) == false)
                throw new GeneralSyritiaException("The text editor can only edit data of type Syritia.Text.TextEditorModel.");

            // Lowercasing here is what makes the configuration lookup in createLanguageProvider
            // match only lower-case entries.
            documentType = documentType.ToLowerInvariant();

            TextEditor editor = new TextEditor();
            editor.Site = this.Site;
            IEditorFrame2 editorFrame = ((IUIFramework2)GetService(typeof(IUIFramework2))).OpenEditorWindow(documentType, editor);
            // The Closed handler is what later removes the frame and, for the last frame, the
            // document's registrations.
            editorFrame.Closed += new EventHandler(editor_Closed);

            // This may be null. Init still receives it.
            IServiceProvider languageProvider = createLanguageProvider(documentType);

            editor.BeginInit();
            editor.Init(documentType, languageProvider, editorFrame);
            TextEditorModel tm = null;
            // Text is loaded only when the document carries data; otherwise the editor starts
            // empty.
            if (document != null && document.Data != null)
            {
                tm = (TextEditorModel)document.Data;
                editor.SetDocument(tm.Text);
                editor.NotifyContentPersistent();
                IAuthorizationService authorizationService = this.GetService(typeof(IAuthorizationService)) as IAuthorizationService;
                // If no authorization service is registered, the edit right counts as granted. The
                // editor is read-only if the document is read-only or the right "Syritia.Edit" is
                // missing.
                bool hasRight = authorizationService == null || authorizationService.HasRight("Syritia.Edit", null);
                editor.ReadOnly = document.ReadOnly || !hasRight;
                if (document.Uri != null)
                    editor.DocumentUri = document.Uri;
            }

            // Editors opened without a document are not tracked, so they take part in neither
            // update nor text synchronisation.
            if (document == null)
                return editorFrame;

            List<IEditorFrame2> frames = null;
            if (editorFrames.ContainsKey(document))
                frames = editorFrames[document];
            else
            {
                frames = new List<IEditorFrame2>();
                editorFrames[document] = frames;
                // UpdateData is subscribed only when the document's first frame is registered, so
                // the handler runs once per update, not once per frame.
                if (document != null)
                    document.UpdateData += new EventHandler<DocumentDataEventArgs>(document_UpdateData);
            }
            frames.Add(editorFrame);

            // Only the first model for a document is registered. Later frames for the same
            // document reuse it and its single TextChanged subscription.
            if (tm != null && !textEditorModels.ContainsKey(document))
            {
                textEditorModels[document] = tm;
                tm.TextChanged += new EventHandler<EventArgs>(model_TextChanged);
            }
            return editorFrame;
        }

        public IEditorFrame2 CreateEditor(string documentType)
        {
            // A document-less editor, which this factory does not track.
            return CreateEditor(documentType, null);
        }

        public void UpdateDocument(IEditorFrame2 editorFrame)
        {
        }

        public void EndInit(IEditorFrame2 editorFrame)
        {
        }

        #endregion

        #region IDocumentProvider2 Members

        public object OpenDocument(Uri uri, string documentType, bool writeAccess, out bool writeAccessAllowed)
        {
            // The stream is disposed once the text has been read into the model.
            using (Stream stream = UriResolver.GetReadStream(uri))
            {
                // Write access is granted exactly as requested, without any check.
                writeAccessAllowed = writeAccess;
                return this.OpenDocument(stream, documentType);
            }
        }

        public object OpenDocument(Stream stream, string documentType)
        {
            // The reader is not disposed, so the caller's stream stays open. StreamReader also
            // honours a byte order mark in the stream.
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);
            String text = reader.ReadToEnd();
            return new TextEditorModel(text);
        }

        public void SaveDocument(Uri uri, string documentType, object data)
        {
            using (Stream stream = this.UriResolver.GetWriteStream(uri))
            {
                this.SaveDocument(stream, documentType, data);
            }
        }

        public void SaveDocument(Stream stream, string documentType, object data)
        {
            // Throws InvalidCastException if the data is not a TextEditorModel.
            TextEditorModel editorModel = (TextEditorModel)data;

            StreamWriter writer = new StreamWriter(stream, Encoding.UTF8);
            writer.Write(editorModel.Text);
            // Flushing without disposing pushes all text into the stream while leaving it open for
            // the caller.
            writer.Flush();
        }

        public void UpdateDocument(Uri uri, string documentType, object data)
        {
            throw new NotImplementedException();
        }

        public void UpdateDocument(Stream stream, string documentType, object data)
        {
            throw new NotImplementedException();
        }

        public bool RequestWriteAccess(IDocument2 document)
        {
            throw new NotImplementedException();
        }

        #endregion

        private void editor_Closed(object sender, EventArgs e)
        {
            IEditorFrame2 frame = sender as IEditorFrame2;
            // Frames without a document were never registered, so there is nothing to undo.
            if (frame == null || frame.Document == null)
                return;

            frame.Closed -= new EventHandler(editor_Closed);

            IDocument2 document = frame.Document;
            if (document != null && editorFrames.ContainsKey(document))
            {
                List<IEditorFrame2> frames = editorFrames[document];
                frames.Remove(frame);

                // Only when the last frame of a document closes are the model and document
                // handlers detached. A later CreateEditor then starts with fresh entries.
                if (frames.Count == 0)
                {
                    // The model entry is removed from textEditorModels together with its
                    // handler.
                    if (textEditorModels.ContainsKey(document))
                    {
                        textEditorModels[document].TextChanged -= new EventHandler<EventArgs>(model_TextChanged);
                        textEditorModels.Remove(document);
                    }

                    document.UpdateData -= new EventHandler<DocumentDataEventArgs>(document_UpdateData);
                    editorFrames.Remove(document);
                }
            }
        }

        /// <summary>
        /// Copies the text of the first frame whose control is an ITextEditor into the event's
        /// data, which must be a TextEditorModel. The other frames are not consulted.
        /// </summary>
        private void document_UpdateData(object sender, DocumentDataEventArgs e)
        {
            IDocument2 document = sender as IDocument2;
            if (document != null && editorFrames.ContainsKey(document))
            {
                foreach (IEditorFrame2 frame in editorFrames[document])
                {
                    ITextEditor editor = frame.Control as ITextEditor;
                    if (editor != null)
                    {
                        ((TextEditorModel)e.Data).Text = editor.Text;
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Finds the document whose registered model is the sender, by reference, through a linear
        /// scan. It then reloads every frame of that document whose text differs.
        /// </summary>
        private void model_TextChanged(object sender, EventArgs e)
        {
            TextEditorModel model = (TextEditorModel)sender;

            foreach (KeyValuePair<IDocument2, TextEditorModel> pair in textEditorModels)
            {
                if (pair.Value == model)
                {
                    if (!editorFrames.ContainsKey(pair.Key))
                        break;

                    foreach (IEditorFrame2 frame in editorFrames[pair.Key])
                    {
                        ITextEditor editor = frame.Control as ITextEditor;
                        // The ordinal comparison skips frames whose text already matches, so the
                        // frame that produced the change is not reloaded.
                        if (editor != null && string.Compare(editor.Text, model.Text, StringComparison.Ordinal) != 0)
                        {
                            ((TextEditorControl)editor).LoadText(model.Text);
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// The resolver is looked up once and then cached. If it is missing,
        /// ServiceNotFoundException is thrown, and the next access tries the lookup again.
        /// </summary>
        private IUriResolverService UriResolver
        {
            get
            {
                if (uriResolverService == null)
                    uriResolverService = this.GetService(typeof(IUriResolverService)) as IUriResolverService;
                if (uriResolverService == null)
                    throw new ServiceNotFoundException(string.Format(CultureInfo.InvariantCulture, "The service '{0}' was not found.", typeof(IUriResolverService).FullName));
                return uriResolverService;
            }
        }
    }
}
