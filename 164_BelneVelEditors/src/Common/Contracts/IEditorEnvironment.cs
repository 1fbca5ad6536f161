/*
 * Host-side services an editor relies on: the current editor and all open ones, opening,
 * activating and closing editors by path, and access to context menus, inline objects, the KRL
 * model, refactoring, message boxes, snippets and dialogs.
 */
using System.Collections.Generic;
using System.Windows;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Krl.SmartHmiView;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Common.Contracts
{
    public interface IEditorEnvironment
    {
        IContextMenuHandler ContextMenuHandler { get; }

        LandaliaTextEditor CurrentEditor { get; }

        IEnumerable<LandaliaTextEditor> Editors { get; }

        IInlineObjectFactory InlineObjectFactory { get; }

        IKrlModelManager KrlModelManager { get; }

        IRefactoringManager RefactoringManager { get; }

        /// <summary>
        /// Activation can target an editor instance or a file path, and both overloads return a
        /// bool.
        /// </summary>
        bool Activate(LandaliaTextEditor editorToActivate);

        bool Activate(string path);

        void Close(string path);

        IEnumerable<IContextActionsProvider> GetContextActionProviders(string extension);

        LandaliaTextEditor GetEditor(string path);

        IMessageBox GetMessageBox();

        ISnippetManager GetSnippetManager();

        /// <summary>
        /// The navigation info is optional and defaults to null.
        /// </summary>
        LandaliaTextEditor Open(string filePath, NavigationInfo info = null);

        /// <summary>
        /// The nullable bool matches the return type of WPF Window.ShowDialog.
        /// </summary>
        bool? ShowDialog(Window window);
    }
}
