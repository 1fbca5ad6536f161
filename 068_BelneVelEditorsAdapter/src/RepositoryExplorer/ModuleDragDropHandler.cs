/*
 * Handles drag and drop of modules in the repository tree. StartDrag collects the existing DatFile
 * and SourceFile paths of the selected module nodes into a file-drop list, tagged with an internal
 * format holding the nodes. Drops onto directory nodes then copy or move those files.
 * ShouldDropOperationBeAMove picks move or copy from that tag, the repository root and the held
 * modifier keys; OnDragOver applies the same rule to show the effect.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

using BelneVel.WorkOnline;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.View;
using BelneVel.WorkOnline.ViewModel;
using System.Windows.Input;

using BelneVel.Krl2.Contracts;

namespace BelneVel.EditorsAdapter.RepositoryExplorer
{
	public class ModuleDragDropHandler : IDragDropHandler
	{
		private const string InternalDrop = "InternalKrcExplorerDragDrop";

		public void OnDrop(NodeViewModel node, DragEventArgs args)
		{
			var files = (string[])args.Data.GetData(DataFormats.FileDrop);
			if (files.Length == 0)
			{
				return;
			}

			var directory = node as ExistingDirectoryViewModel;
			if (directory == null)
			{
				return;
			}

			string target = directory.Directory.FullPath;

			// Both branches go through FileOperation, passing the directory's message box.
			if (ModuleDragDropHandler.ShouldDropOperationBeAMove(args.Data, files, directory))
			{
				WorkOnline.FileOperationsUtil.FileOperation.Move(target, files, directory.MessageBox);
				return;
			}

			WorkOnline.FileOperationsUtil.FileOperation.Copy(target, files, directory.MessageBox);
		}

		public DragDropEffects OnDragOver(NodeViewModel node, DragEventArgs args)
		{
			var directoryViewModel = node as ExistingDirectoryViewModel;
			if (directoryViewModel == null || !args.Data.GetDataPresent(DataFormats.FileDrop))
			{
				return DragDropEffects.None;
			}

			var files = (string[])args.Data.GetData(DataFormats.FileDrop);

			// Targets that FileOperation rejects show no effect.
			if (!WorkOnline.FileOperationsUtil.FileOperation.IsDropAllowed(directoryViewModel.Directory.FullPath, files))
			{
				return DragDropEffects.None;
			}

			return ModuleDragDropHandler.ShouldDropOperationBeAMove(args.Data, files, directoryViewModel) ? DragDropEffects.Move : DragDropEffects.Copy;
		}

		public DataObject StartDrag(IList<NodeViewModel> selectedNodes)
		{
			var folders = new List<string>();

			var modules = selectedNodes.OfType<ExistingModuleViewModel>().ToList();

			foreach (ExistingModuleViewModel module in modules)
			{
				// check if dat file exists.
				if (module.DatFile.Exists)
				{
					folders.Add(module.DatFile.FullPath);
				}

				// check if source file exists.
				if (module.SourceFile.Exists)
				{
					folders.Add(module.SourceFile.FullPath);
				}
			}

			IEnumerable<string> directories = modules.OfType<ExistingDirectoryViewModel>().Where(f => !(f.Parent is RepositoryViewModel)).Select(f => f.Directory.FullPath);

			// Union also drops repeated paths.
			var filesOrFolders = folders.Union(directories).ToArray();

			// Returns null when no selected module has an existing file, so there is nothing to
			// drag.
			if (!filesOrFolders.Any())
			{
				return null;
			}

			var list = new StringCollection();
			list.AddRange(filesOrFolders);

			var dragData = new DataObject();
			dragData.SetFileDropList(list);
			// The internal format marks the drag as started in this explorer, which
			// ShouldDropOperationBeAMove checks.
			dragData.SetData(InternalDrop, selectedNodes);
			return dragData;
		}

		public void OnDrop(RepositoryTreeView tree, NodeViewModel node, DragEventArgs args)
		{
			var files = (string[])args.Data.GetData(DataFormats.FileDrop);
			if (files.Length == 0)
			{
				return;
			}

			var treeItem = node as ExistingDirectoryViewModel;
			if (treeItem == null)
			{
				return;
			}

			// This overload uses the tree's own move or copy, then selects the target directory.
			if (ModuleDragDropHandler.ShouldDropOperationBeAMove(args.Data, files, treeItem))
			{
				tree.ExplorerMove(files, treeItem);
			}
			else
			{
				tree.ExplorerCopy(files, treeItem);
			}

			node.IsSelected = true;
		}

		private static bool ShouldDropOperationBeAMove(IDataObject data, IEnumerable<string> filesOrFolders, ExistingDirectoryViewModel destination)
		{
			// For an internal drag where any path lies outside the destination repository's root
			// (a prefix test), the drop moves only with Ctrl alone; otherwise it moves unless Ctrl
			// alone is held. External drags move only with Shift alone. For example, dragging
			// within one repository with no key held moves; with Ctrl it copies.
			if (data.GetDataPresent(ModuleDragDropHandler.InternalDrop))
			{
				bool outsideRepository = filesOrFolders.Any(f => !f.StartsWith(destination.Directory.Repository.RootPath));
				return outsideRepository ? Keyboard.Modifiers == ModifierKeys.Control : Keyboard.Modifiers != ModifierKeys.Control;
			}

			return Keyboard.Modifiers == ModifierKeys.Shift;
		}
	}
}
