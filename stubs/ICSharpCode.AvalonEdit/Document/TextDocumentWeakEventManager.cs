// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using System.Windows;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>Weak event managers for the events of <see cref="TextDocument"/>.</summary>
    public static class TextDocumentWeakEventManager
    {
        /// <summary>Weak listeners of <see cref="TextDocument.TextChanged"/>.</summary>
        public sealed class TextChanged : WeakEventManager
        {
            public static void AddListener(TextDocument source, IWeakEventListener listener)
            {
                CurrentManager.ProtectedAddListener(source, listener);
            }

            public static void RemoveListener(TextDocument source, IWeakEventListener listener)
            {
                CurrentManager.ProtectedRemoveListener(source, listener);
            }

            private static TextChanged CurrentManager
            {
                get
                {
                    var manager = (TextChanged)GetCurrentManager(typeof(TextChanged));
                    if (manager == null)
                    {
                        manager = new TextChanged();
                        SetCurrentManager(typeof(TextChanged), manager);
                    }
                    return manager;
                }
            }

            protected override void StartListening(object source)
            {
                ((TextDocument)source).TextChanged += this.DeliverEvent;
            }

            protected override void StopListening(object source)
            {
                ((TextDocument)source).TextChanged -= this.DeliverEvent;
            }
        }
    }
}
