/*
 * Presents the text of an open KrlEditor as a parse source for the editor's KrlModelManager and
 * tracks whether the parsed model still matches that text. Initialize snapshots the text,
 * registers the source and counts every document edit as a new version. RequestReparse raises
 * Changed when the text differs from the last snapshot and records the version it asked for.
 * UpdateComplete, run on the editor's dispatcher, compares versions to set
 * IsSynchronizedWithKrlModule and raises ParseCompleted, and Dispose undoes the registration and
 * subscription.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using BelneVel.CoreUtil;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl
{
    [SuppressMessage("ReSharper", "RedundantNameQualifier")]
    internal class KrlEditorParsingSource : IKrlSource
    {
        private readonly KrlEditor editor;

        /// <summary>
        /// Stays false when the editor has no module; then no versions are tracked and every
        /// reparse request completes at once.
        /// </summary>
        private bool initialized = false;
        private bool disposed = false;

        private bool isSynchronizedWithKrlModule;

        private string lastRequestedKrlToParse;

        private int lastRequestedTextVersion;

        /// <summary>
        /// Incremented on each document edit; lastRequestedTextVersion is the value it had when the
        /// latest parse was requested.
        /// </summary>
        private int currentTextVersion;

        public KrlEditorParsingSource(KrlEditor editor)
        {
            this.editor = editor;
            isSynchronizedWithKrlModule = true;
        }

        public event EventHandler<KrlSourceChangedEventArgs> Changed;

        public event EventHandler ParseCompleted;

        public event EventHandler IsSynchronizedWithKrlModuleChanged;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public string FilePath => editor.FilePath;

        public bool IsReadOnly => editor.IsReadOnly;

        public bool Exists => !disposed;

        public string Name => "KrlEditor";

        public string Text
        {
            get
            {
                // After initialization the parser reads the snapshot from the last request instead
                // of the live text, so the model matches a known version.
                if (initialized)
                    return lastRequestedKrlToParse;

                return editor.GetText();
            }
            set
            {
                editor.SetText(value);
                RequestReparse();
            }
        }

        public void UpdateComplete(KrlModel model)
        {
            if (!editor.Dispatcher.CheckAccess())
            {
                // Re-enters itself on the UI thread, so the version fields and events are only
                // touched there.
                editor.Dispatcher.BeginInvoke(new Action(() => UpdateComplete(model)));
                return;
            }

            // Edits made while the parse ran leave the flag false: a parse requested at version 3
            // that finishes after two keystrokes sees version 5.
            IsSynchronizedWithKrlModule = currentTextVersion == lastRequestedTextVersion;
            OnParseCompleted();
        }

        public bool IsSynchronizedWithKrlModule
        {
            get => isSynchronizedWithKrlModule;
            set
            {
                // The change event is raised only on an actual transition.
                if (isSynchronizedWithKrlModule == value) return;

                isSynchronizedWithKrlModule = value;
                IsSynchronizedWithKrlModuleChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Initialize()
        {
            // Without a module the source stays uninitialized and is never registered.
            if (editor.GetModule() == null)
                return;

            initialized = true;

            lastRequestedKrlToParse = editor.GetText();
            currentTextVersion = 0;
            lastRequestedTextVersion = 0;
            IsSynchronizedWithKrlModule = true;

            editor.KrlModelManager.RegisterSource(FilePath, this);

            editor.Document.TextChanged += OnEditorTextChanged;
        }

        public void RequestReparse()
        {
            if (!initialized)
            {
                IsSynchronizedWithKrlModule = true;
                OnParseCompleted();
                return;
            }

            var newSource = editor.GetText();
            // Identical text needs no parse, so the source reports itself synchronized straight
            // away.
            if (lastRequestedKrlToParse != newSource)
            {
                lastRequestedKrlToParse = newSource;
                lastRequestedTextVersion = currentTextVersion;
                Changed?.Invoke(this, new KrlSourceChangedEventArgs(FilePath, this, ModelUpdateMode.LoadFromSourceWithChangeNotification));
            }
            else
            {
                IsSynchronizedWithKrlModule = true;
                OnParseCompleted();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Unregistering and unsubscribing happen only if Initialize got that far; disposed is
            // set either way, which makes Exists false.
            if (!disposed & disposing)
            {
                if (initialized)
                {
                    editor.KrlModelManager.UnregisterSource(FilePath);
                    editor.Document.TextChanged -= OnEditorTextChanged;
                }
            }

            disposed = true;
        }

        protected virtual void OnParseCompleted()
        {
            ParseCompleted?.Invoke(this, EventArgs.Empty);
        }

        private void OnEditorTextChanged(object sender, EventArgs e)
        {
            // Any edit marks the model stale until a parse requested after that edit completes.
            currentTextVersion++;
            IsSynchronizedWithKrlModule = false;
        }
    }
}
