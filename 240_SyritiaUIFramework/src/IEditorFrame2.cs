using System;
using System.ComponentModel;
using Syritia.Documents;

namespace Syritia.UIFramework
{
    /// <summary>
    /// The window of an open editor.
    /// </summary>
    public interface IEditorFrame2 : IServiceProvider
    {
        event EventHandler Closed;

        event CancelEventHandler Closing;

        string Caption { get; set; }

        object Control { get; }

        string DocumentType { get; }

        IDocument2 Document { get; set; }

        string IconName { get; set; }

        ISyritiaStatusBarPanelCollection2 StatusBarPanels { get; }

        bool Visible { get; set; }

        /// <summary>
        /// Gets the context the commands of the editor run in.
        /// </summary>
        string WindowContext { get; }

        void Activate();

        /// <summary>
        /// Closes the editor unless a handler of <see cref="Closing"/> cancels.
        /// </summary>
        void Close();

        bool CloseWithoutCheck();

        /// <summary>
        /// Ends the set-up of a new frame and shows it.
        /// </summary>
        void EndInit();
    }
}
