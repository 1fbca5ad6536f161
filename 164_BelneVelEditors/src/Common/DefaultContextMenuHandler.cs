using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelneVel.Editors.Common.Commands;
using BelneVel.Editors.Common.Contracts;

namespace BelneVel.Editors.Common
{
    /// <summary>
    /// Handler für das Kontextmenü des Editors.
    /// </summary>
    public class DefaultContextMenuHandler : IContextMenuHandler
    {
        private readonly LandaliaTextEditor editor;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DefaultContextMenuHandler"/> Klasse.
        /// </summary>
        /// <param name="editor">Der LandaliaTextEditor, welcher dazu gehört.</param>
        public DefaultContextMenuHandler(LandaliaTextEditor editor)
        {
            this.editor = editor;
            AttachCommandBindings();
        }

        /// <summary>
        /// Öffnet das Kontextmenü.
        /// </summary>
        /// <param name="e">Die Parameter für das öffnen des Kontextmenüs.</param>
        /// <param name="contextMenuNames">Die Namen, mit denen das Kontextmenü aufgerufen werden kann.
        /// Bestimmt die Aktionen, welche im Kontextmenü verfügbar sind.</param>
        public void OpenContextMenu(ContextMenu menu, MouseButtonEventArgs e, params string[] contextMenuNames)
        {
            OpenContextMenu(menu, contextMenuNames);
        }

        /// <summary>
        /// Öffnet das Kontextmenü.
        /// </summary>
        /// <param name="contextMenuNames">Die Namen, mit denen das Kontextmenü aufgerufen werden kann.
        /// Bestimmt die Aktionen, welche im Kontextmenü verfügbar sind.</param>
        public void OpenContextMenu(ContextMenu menu, params string[] contextMenuNames)
        {
            // A new menu is built only when none is given, and it is then attached to the editor;
            // a given menu is opened as is.
            if (menu == null)
            {
                menu = new ContextMenu();
                foreach (MenuItem item in ProvideMenuItems())
                {
                    menu.Items.Add(item);
                }
                ContextMenuService.SetContextMenu(Editor, menu);
            }
            menu.IsOpen = true;
        }

        /// <summary>
        /// Gibt den zugehörigen Editor an.
        /// </summary>
        public LandaliaTextEditor Editor
        {
            get { return editor; }
        }

        /// <summary>
        /// Derived handlers can override this to change the menu items; the sequence is built again
        /// on each enumeration.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Kommt nicht vor.")]
        public virtual IEnumerable<MenuItem> ProvideMenuItems()
        {
            yield return CreateMenuItemFromCommand(ApplicationCommands.Undo);
            yield return CreateMenuItemFromCommand(ApplicationCommands.Redo);
            yield return CreateMenuItemFromCommand(ApplicationCommands.Cut);
            yield return CreateMenuItemFromCommand(ApplicationCommands.Copy);
            yield return CreateMenuItemFromCommand(ApplicationCommands.Paste);
           
            yield return CreateMenuItemFromCommand(EditorCommands.Format);
            yield return CreateMenuItemFromCommand(EditorCommands.Print);
            yield return CreateMenuItemFromCommand(ApplicationCommands.Find);
            yield return CreateMenuItemFromCommand(EditorCommands.Collapse);
            yield return CreateMenuItemFromCommand(EditorCommands.MoveSelectionUp);
            yield return CreateMenuItemFromCommand(EditorCommands.MoveSelectionDown);
        }

        protected MenuItem CreateMenuItemFromCommand(RoutedCommand command)
        {
            // Commands are routed to the text area, so the bindings registered below handle them.
            return new MenuItem {Command = command, CommandTarget = Editor.TextArea};
        }

        /// <summary>
        /// Registriert die CommandBindings der Editorbefehle.
        /// </summary>
        private void AttachCommandBindings()
        {
            // Bindings go on the editing input handler, so they are active only while that handler
            // is in the text area.
            var bindings = Editor.TextArea.DefaultInputHandler.Editing.CommandBindings;

            bindings.Add(new CommandBinding(EditorCommands.PasteReversed, EditorCommands.DoPasteReversed,
                EditorCommands.CanDoPasteReversed));
            bindings.Add(new CommandBinding(EditorCommands.Format, EditorCommands.DoFormat,
                EditorCommands.CanDoFormat));
            bindings.Add(new CommandBinding(EditorCommands.Print, EditorCommands.DoPrint,
                EditorCommands.CanPrint));
            bindings.Add(new CommandBinding(EditorCommands.Collapse, EditorCommands.DoCollapse,
                EditorCommands.CanDoCollapse));
            bindings.Add(new CommandBinding(EditorCommands.MoveSelectionUp, EditorCommands.DoMoveSelectionUp,
                EditorCommands.CanDoMoveSelectionUp));
            bindings.Add(new CommandBinding(EditorCommands.MoveSelectionDown, EditorCommands.DoMoveSelectionDown,
                EditorCommands.CanDoMoveSelectionDown));

        }

    }
}
