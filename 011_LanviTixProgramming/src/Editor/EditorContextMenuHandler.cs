/*
 * Builds and opens the KRL editor's right-click menu and wires up the commands it offers. Both
 * public OpenContextMenu overloads only pick the editor, either from the mouse event's source or
 * from the environment's current editor, and hand it to the private overload. Command bindings are
 * added once per editor, either up front through Register or when a menu is first built. This
 * gives the menu items handlers to route to.
 */
namespace LanviTix.Programming.Editor
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.Windows.Controls;
   using System.Windows.Input;

   using BelneVel.Editors.Common;
   using BelneVel.Editors.Common.Contracts;
   using BelneVel.Editors.Krl;

   using BelneVel.Editors.Krl.Commands;

   using LanviTix.Programming.Editor.UiCommands;

   using BelneVel.Editors.Common.Commands;

   public class EditorContextMenuHandler : IContextMenuHandler
   {
      private readonly IEditorEnvironment environment;

      public EditorContextMenuHandler(IEditorEnvironment environment)
      {
         this.environment = environment ?? throw new ArgumentNullException("environment");
      }

      /// <summary>
      /// Does nothing when the clicked source is not a KrlEditor.
      /// </summary>
      public void OpenContextMenu(ContextMenu contextMenu, MouseButtonEventArgs e, params string[] contextMenuNames)
      {
         OpenContextMenu(contextMenu, e.Source as KrlEditor);
      }

      public void OpenContextMenu(ContextMenu contextMenu, params string[] contextMenuNames)
      {
         OpenContextMenu(contextMenu, environment.CurrentEditor as KrlEditor);
      }

      public void Register(LandaliaTextEditor editor)
      {
         EnsureCommandBindings(editor);
      }

      /// <summary>
      /// Returns a fixed order of five groups split by separators: undo and redo; clipboard;
      /// collapse, format and find; go to definition and add to watch; and print.
      /// </summary>
      private IEnumerable<object> ProvideMenuItems(KrlEditor editor)
      {
         yield return CreateMenuItemFromCommand(ApplicationCommands.Undo, editor);
         yield return CreateMenuItemFromCommand(ApplicationCommands.Redo, editor);
         yield return new Separator();
         yield return CreateMenuItemFromCommand(ApplicationCommands.Cut, editor);
         yield return CreateMenuItemFromCommand(ApplicationCommands.Copy, editor);
         yield return CreateMenuItemFromCommand(ApplicationCommands.Paste, editor);
         yield return new Separator();
         yield return CreateMenuItemFromCommand(EditorCommands.Collapse, editor);
         yield return CreateMenuItemFromCommand(EditorCommands.Format, editor);
         yield return CreateMenuItemFromCommand(ApplicationCommands.Find, editor);
         yield return new Separator();
         yield return CreateMenuItemFromCommand(GoToDefinition.Command, editor);
         yield return CreateMenuItemFromCommand(AddToWatch.Command, editor);
         yield return new Separator();
         yield return CreateMenuItemFromCommand(EditorCommands.Print, editor);
      }

      /// <summary>
      /// Targets the text area because that is where EnsureCommandBindings puts the handlers. The
      /// item's enabled state and action come from those bindings.
      /// </summary>
      private MenuItem CreateMenuItemFromCommand(RoutedCommand command, KrlEditor editor)
      {
         return new MenuItem { Command = command, CommandTarget = editor.TextArea };
      }

      private void OpenContextMenu(ContextMenu contextMenu, KrlEditor editor)
      {
         if (editor == null)
         {
            return;
         }

         // A menu passed in is reused as it is; a new one is built only when none is given.
         ContextMenu menu = contextMenu;
         if (menu == null)
         {
            EnsureCommandBindings(editor);

            menu = new ContextMenu();
            foreach (object item in ProvideMenuItems(editor))
            {
               menu.Items.Add(item);
            }
            ContextMenuService.SetContextMenu(editor, contextMenu);
         }
         // The style is looked up from the environment's current editor, not from the editor
         // argument. It is applied to reused and new menus alike.
         menu.Style = (System.Windows.Style)environment.CurrentEditor.FindResource("KrlEditorContextMenuStyle");
         menu.IsOpen = true;
      }

      private void EnsureCommandBindings(LandaliaTextEditor editor)
      {
         ICollection<CommandBinding> bindings = editor.TextArea.DefaultInputHandler.Editing.CommandBindings;
         // The GoToDefinition binding marks that all five bindings are present, so repeated calls
         // add nothing twice. If a GoToDefinition binding were added elsewhere first, the other
         // four would never be added.
         if (bindings.Any(b => Equals(b.Command, GoToDefinition.Command)))
         {
            return;
         }

         bindings.Add(new CommandBinding(EditorCommands.Format, EditorCommands.DoFormat, EditorCommands.CanDoFormat));
         bindings.Add(new CommandBinding(EditorCommands.Print, EditorCommands.DoPrint, EditorCommands.CanPrint));
         bindings.Add(
            new CommandBinding(EditorCommands.Collapse, EditorCommands.DoCollapse, EditorCommands.CanDoCollapse));
         bindings.Add(new CommandBinding(GoToDefinition.Command, GoToDefinition.GoToDefinitionExecute, GoToDefinition.CanGoToDefinition));
         bindings.Add(new CommandBinding(AddToWatch.Command, AddToWatch.Execute, AddToWatch.CanExecute));
      }
   }
}
