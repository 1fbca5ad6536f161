/*
 * Stands in for the UI framework in unit tests by implementing IUIFramework2 with a few working
 * members. Most members throw NotImplementedException, so code under test must not reach them.
 * Contexts are created on demand and cached by name, so repeated lookups of one name share a
 * single ContextMock. Assigning SelectedObject raises SelectedObjectChanged. Editors is an empty
 * sequence, and closing editors always reports success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Syritia;
using Syritia.Documents;
using Syritia.UIFramework;

using JetBrains.Annotations;

namespace BelneVel.AFApplicationCore.UnitTesting.Mocks
{
    public class UiFrameworkMock : ComponentBase, IUIFramework2
    {
        public UiFrameworkMock()
        {
            // ContextRepository is get-only and created here, so it starts empty and holds every
            // context the mock has handed out for its whole lifetime.
            ContextRepository = new Dictionary<string, IContext>();
        }

        #region IUIFramework

        public string ApplicationName { get { throw new NotImplementedException(); } }

        public IDictionary<string, IControlBarFrame2> ControlBarFrameDictionary { get { throw new NotImplementedException(); } }

        public IControlBarFrame2 CurrentControlBar { get { throw new NotImplementedException(); } }

        public IEditorFrame2 CurrentEditor { get { throw new NotImplementedException(); } }

        /// <summary>
        /// The iterator yields nothing, so enumerating Editors gives an empty sequence rather than
        /// throwing.
        /// </summary>
        public IEnumerable<IEditorFrame2> Editors { get { yield break; } }

        public IFrameworkWindow2 FocusedFrameworkWindow { get { throw new NotImplementedException(); } }

        object selectedObject;

        public object SelectedObject
        {
            get { return selectedObject; }
            set
            {
                // The value is stored before the event fires, so handlers read the new value. The
                // event fires on every assignment, even when the value has not changed.
                selectedObject = value;
                FireSelectedObjectChanged();
            }
        }

        /// <summary>
        /// Plain auto-properties that hold whatever a test assigns.
        /// </summary>
        public bool SolutionModified { get; set; }

        public string SolutionName { get; set; }

        public ISyritiaStatusBarPanelCollection2 StatusBarPanels { get { throw new NotImplementedException(); } }

        public string StatusText { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        public object UIParent { get { throw new NotImplementedException(); } }

        public void Close()
        {
            throw new NotImplementedException();
        }

        public bool CloseEditors(IEnumerable<IEditorFrame2> editors)
        {
            // Reports success for any argument, including null or an empty list, and closes
            // nothing.
            return true;
        }

        public IDisposable DisplayWaitCursor()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the cached context for the name, or creates, caches and returns a new
        /// ContextMock. Calling GetContext("Main") twice returns the same instance. Null, empty or
        /// whitespace names throw ArgumentException.
        /// </summary>
        public IContext GetContext([NotNull] string contextName)
        {
            if (string.IsNullOrWhiteSpace(contextName))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(contextName));
            }

            IContext context;

            // The dictionary uses the default string comparer, which is case-sensitive, so "Main"
            // and "main" produce two separate contexts.
            if (!ContextRepository.TryGetValue(contextName, out context))
            {
                context = new ContextMock(contextName);
                ContextRepository.Add(contextName, context);
            }

            return context;
        }

        public void Jump(Uri destinationUri, object tag)
        {
            throw new NotImplementedException();
        }

        public IDocument2 OpenDocument(string documentType, object data, bool writeAccess)
        {
            throw new NotImplementedException();
        }

        public IDocument2 OpenDocument(string documentType, Uri uri, bool writeAccess)
        {
            throw new NotImplementedException();
        }

        public IEditorFrame2 OpenEditor(string documentType, IDocument2 document)
        {
            throw new NotImplementedException();
        }

        public IEditorFrame2 OpenEditor(string documentType)
        {
            throw new NotImplementedException();
        }

        public IEditorFrame2 OpenEditor(string documentType, Uri uri, bool writeAccess)
        {
            throw new NotImplementedException();
        }

        public IEditorFrame2 OpenEditor(Uri uri, bool writeAccess)
        {
            throw new NotImplementedException();
        }

        public IEditorFrame2 OpenEditorWindow(string documentType, object editorControl)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region dictionary (Singleton / Factory-Pattern)

        /// <summary>
        /// Internal so tests in the same assembly can inspect or pre-fill contexts before
        /// GetContext is called.
        /// </summary>
        internal Dictionary<string, IContext> ContextRepository { get; }

        #endregion

        public event CancelEventHandler ApplicationClosing;

        public event EventHandler CurrentControlBarChanged;

        public event EventHandler CurrentEditorChanged;

        public event EventHandler FocusedFrameworkWindowChanged;

        public event EventHandler Loaded;

        public event EventHandler SelectedObjectChanged;

        /// <summary>
        /// Public so a test can raise SelectedObjectChanged directly without assigning a new
        /// object.
        /// </summary>
        public void FireSelectedObjectChanged()
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            EventHandler eh = SelectedObjectChanged;
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }
    }
}
