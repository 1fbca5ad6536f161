/*
 * Handles user actions in the program explorer: delete, double-click, cut, copy, paste and escape.
 * It raises events for rename requests and for changes to the cut-out items, and it exposes the
 * explorer's context menu.
 */
using LanviTix.Programming.Menu;
using System;

namespace LanviTix.Programming.Editor.Ui
{
   public interface IProgramExplorerInteractionHandler
   {
      event EventHandler<ProgramExplorerRenameRequestEventArgs> RequestRename;
      event EventHandler<ProgramExplorerCutOutItemsChangedEventArgs> CutOutItemsChanged;

      ContextMenuItems ContextMenu { get; }

      void ExplorerDelete();

      void ExplorerDoubleClicked();

      void ExplorerCut();

      void ExplorerCopy();

      void ExplorerPaste();

      void ExplorerEscape();
   }
}
