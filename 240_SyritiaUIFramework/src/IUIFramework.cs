using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Syritia.UIFramework
{
    /// <summary>
    /// The user interface of the application as the components see it: editors, control bars, contexts and selection.
    /// </summary>
    public interface IUIFramework
    {
        event CancelEventHandler ApplicationClosing;

        event EventHandler CurrentControlBarChanged;

        event EventHandler CurrentEditorChanged;

        event EventHandler FocusedFrameworkWindowChanged;

        /// <summary>
        /// Raised once when the main window has been shown and the message loop runs.
        /// </summary>
        event EventHandler Loaded;

        event EventHandler SelectedObjectChanged;

        string ApplicationName { get; }

        IDictionary<string, IControlBarFrame2> ControlBarFrameDictionary { get; }

        IControlBarFrame2 CurrentControlBar { get; }

        IEditorFrame2 CurrentEditor { get; }

        IEnumerable<IEditorFrame2> Editors { get; }

        IFrameworkWindow2 FocusedFrameworkWindow { get; }

        object SelectedObject { get; set; }

        bool SolutionModified { get; set; }

        string SolutionName { get; set; }

        ISyritiaStatusBarPanelCollection2 StatusBarPanels { get; }

        string StatusText { get; set; }

        /// <summary>
        /// Gets the window that dialogs of the components use as their owner.
        /// </summary>
        object UIParent { get; }

        /// <summary>
        /// Closes the main window and so ends the application.
        /// </summary>
        void Close();

        bool CloseEditors(IEnumerable<IEditorFrame2> editors);

        IDisposable DisplayWaitCursor();

        /// <summary>
        /// Gets the context of this name, creating it on first use.
        /// </summary>
        IContext GetContext(string contextName);

        void Jump(Uri destinationUri, object tag);

        IEditorFrame2 OpenEditorWindow(string documentType, object editorControl);
    }
}
