/*
 * Provides an IEditorEnvironment with no host behind it: editor lookups and activation return null
 * or false, Close does nothing, and the manager properties return null. Two members do real work:
 * ShowDialog shows the window modally and returns its result, and GetContextActionProviders
 * supplies a selection action provider for KRL file extensions. The three editor events fire only
 * through the protected virtual On* methods, which nothing in this class calls, so raising them is
 * left to derived classes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.ContextActions.Providers;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl.SmartHmiView;
using BelneVel.Krl2.Contracts;
using BelneVel.Editors.Clipboard;

namespace BelneVel.Editors.Common
{
    public class UnspecifiedEnvironment : IEditorEnvironment
    {
        public event EventHandler<EditorEventArgs> EditorActivated;
        public event EventHandler<EditorEventArgs> EditorClosed;
        public event EventHandler<EditorEventArgs> EditorDeactivated;

        public LandaliaTextEditor Open(string filePath, NavigationInfo info)
        {
            return null;
        }

        /// <summary>
        /// RefactoringManager, Editors and InlineObjectFactory are never assigned here and so stay
        /// null.
        /// </summary>
        public IRefactoringManager RefactoringManager { get; private set; }
        public IKrlModelManager KrlModelManager { get { return null; } }
        public IClipboardManager ClipboardManager { get { return null; } }

        public bool Activate(LandaliaTextEditor editorToActivate)
        {
            return false;
        }

        public bool Activate(string path) { return false; }

        public void Close(string path) { }

        public bool? ShowDialog(Window window)
        {
            return window.ShowDialog();
        }

        public LandaliaTextEditor GetEditor(string path)
        {
            return null;
        }

        public IMessageBox GetMessageBox()
        {
            return null;
        }

        public ISnippetManager GetSnippetManager()
        {
            return null;
        }

        public IContextMenuHandler ContextMenuHandler { get { return null; } }

        public LandaliaTextEditor CurrentEditor
        {
            get { return null; }
        }

        public IEnumerable<LandaliaTextEditor> Editors { get; private set; }

        public IInlineObjectFactory InlineObjectFactory { get; }

        /// <summary>
        /// As an iterator, this creates a new SelectionContextActionProvider on each enumeration
        /// for a KRL extension and yields an empty sequence for any other extension.
        /// </summary>
        public IEnumerable<IContextActionsProvider> GetContextActionProviders(string extension)
        {
            if (Is.KrlExtension(extension))
            {
                yield return new SelectionContextActionProvider();
            }
        }

        protected virtual void OnEditorActivated(EditorEventArgs e)
        {
            // Copying the delegate to a local before the null check means a handler removed by
            // another thread between the check and the call cannot cause a null invocation.
            EventHandler<EditorEventArgs> handler = EditorActivated;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnEditorClosed(EditorEventArgs e)
        {
            EventHandler<EditorEventArgs> handler = EditorClosed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnEditorDeactivated(EditorEventArgs e)
        {
            EventHandler<EditorEventArgs> handler = EditorDeactivated;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
