/*
 * Routes keyboard, mouse and drag-and-drop input from a multi-select tree control to per-node
 * handlers. Each event takes the NodeViewModel from the item's DataContext or the tree's last
 * selected item. It asks that node's factory for a handler and calls the handler inside a logging
 * bracket. Exceptions are caught and logged instead of reaching the control. Handlers that
 * implement ITreeViewConnector receive the tree through OnPushed before a drop or drag and
 * OnPopped afterwards, even on failure. Some keys are handled first by calling back into
 * RepositoryTree, and mouse presses record the last click target there.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BelneVel.CoreUtil.Logging;
using BelneVel.MultiSelectTreeView;
using BelneVel.MultiSelectTreeView.Controls;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.FileOperationsUtil;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.WorkOnline.View
{
	public class RepositoryTreeViewInputHandler: MultiSelectTreeView.IKeyboardHandler, MultiSelectTreeView.IStackedInputHandler, MultiSelectTreeView.IDragDropHandler, MultiSelectTreeView.IMouseHandler
	{
		/// <summary>
		/// Created lazily by TraceLogger on first use.
		/// </summary>
		IOutputWindow traceLogger;

		public RepositoryTreeViewInputHandler(RepositoryTreeView repositoryTree)
		{
			this.RepositoryTree = repositoryTree;
		}

		public RepositoryTreeView RepositoryTree { get; set; }

		/// <summary>
		/// Looks up the named output window only on first access and caches it in traceLogger.
		/// </summary>
		public IOutputWindow TraceLogger => traceLogger ?? (traceLogger = OutputWindow.GetInstance("BelneVel.WorkOnline"));

		#region Implementation of IDragDropHandler
	
		/// <summary>
		/// Only file drops are handled; other data formats return without marking the event
		/// handled. A null target, a target that disallows drops, or an empty file list also
		/// returns early.
		/// </summary>
		public void OnDrop(MultiSelectTreeViewItem target, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				if (target == null || !target.AllowDrop)
				{
					return;
				}

				var files = (string[]) e.Data.GetData(DataFormats.FileDrop);
				if (files.Length == 0)
				{
					return;
				}
				
				NodeViewModel targetNode = (NodeViewModel) target.DataContext;
				// The target node's factory decides how the drop is done. A node without a factory
				// or handler is logged and ignored.
				Contracts.IDragDropHandler dragDropHandler = GetDragDropInputHandler(targetNode);
				
				if (dragDropHandler == null)
				{
					TraceLogger.Warning("[RepositoryTreeViewInputHandler] Node '{0}' does not provide input handler for OnDrop().", targetNode.ToString());
					return;
				}
				
				using (TraceLogger.CreateBracket($"[RepositoryTreeViewInputHandler] Handle OnDrop() in '{dragDropHandler}'"))
				{
					// OnPushed gives a connector-aware handler the tree before the drop. The
					// finally block calls OnPopped even when the drop throws.
					try
					{
						(dragDropHandler as ITreeViewConnector)?.OnPushed(RepositoryTree.TheTreeView);
						dragDropHandler.OnDrop(targetNode, e);
					}
					catch (FileOperationException foe)
					{
						// File operation failures are reported through RepositoryTree by operation
						// type: Copy raises a copy failure and Move raises a move failure. Other
						// types raise nothing.
						if (foe.Type == FileOperationException.OperationType.Copy)
						{
							RepositoryTree.RaiseCopyFailed(foe.FilePath, foe);
						}
						if (foe.Type == FileOperationException.OperationType.Move)
						{
							RepositoryTree.RaiseMoveFailed(foe.FilePath, foe);
						}
					}
					catch (Exception ex)
					{
						// Any other exception is logged and not rethrown, so the code below still
						// runs.
						TraceLogger.Error("[RepositoryTreeViewInputHandler] Unhandled error occured in input handler");
						TraceLogger.Error("[RepositoryTreeViewInputHandler] {0}", ex.ToString());
					}
					finally
					{
						(dragDropHandler as ITreeViewConnector)?.OnPopped();
					}
				}
				
				// Reached after both success and failure, so the target is selected and the event
				// marked handled either way.
				e.Handled = true;
				target.IsSelected = true;
			}
		}

		public void OnDrop(MultiSelectTreeView.Controls.MultiSelectTreeView sender, DragEventArgs e)
		{
		}

		/// <summary>
		/// A drag starts only from an already selected item. The handler is chosen from the dragged
		/// item's node, but it receives all selected nodes.
		/// </summary>
		public bool StartDrag(MultiSelectTreeView.Controls.MultiSelectTreeView tree, MultiSelectTreeViewItem draggedItem)
		{
			if (!draggedItem.IsSelected)
			{
				return false;	
			}

			NodeViewModel draggedNode = (NodeViewModel) draggedItem.DataContext;
			Contracts.IDragDropHandler dragDropHandler = GetDragDropInputHandler(draggedNode);

			if (dragDropHandler == null)
			{
				TraceLogger.Warning("[RepositoryTreeViewInputHandler] Node '{0}' does not provide input handler for StartDrag().", draggedNode.ToString());
				return false;
			}

			using (TraceLogger.CreateBracket($"[RepositoryTreeViewInputHandler] Handle StartDrag() in '{dragDropHandler}'"))
			{
				try
				{
					(dragDropHandler as ITreeViewConnector)?.OnPushed(RepositoryTree.TheTreeView);
						
					var nodes = RepositoryTree.SelectedItems.OfType<NodeViewModel>().ToList();
					DataObject data = dragDropHandler.StartDrag(nodes);
					// A null DataObject from the handler cancels the drag without calling
					// DoDragDrop.
					if (data != null)
					{
						DragDrop.DoDragDrop(tree, data, DragDropEffects.Copy | DragDropEffects.Move);
					}
				}
				catch (Exception ex)
				{
					TraceLogger.Error("[RepositoryTreeViewInputHandler] Unhandled error occured in input handler");
					TraceLogger.Error("[RepositoryTreeViewInputHandler] {0}", ex.ToString());
				}
				finally
				{
					(dragDropHandler as ITreeViewConnector)?.OnPopped();
				}
			}
			// Returns false in every path, including after a completed drag.
			return false;
		}

		/// <summary>
		/// Starts with no allowed effect and the event handled, so only the node's handler can
		/// permit copy or move. If the handler throws, Effects stays None. Without a handler,
		/// Handled is reset to false so the event keeps routing.
		/// </summary>
		public void OnDragOver(MultiSelectTreeViewItem target, DragEventArgs e)
		{
			e.Effects = DragDropEffects.None;
			e.Handled = true;
			NodeViewModel targetNode = (NodeViewModel) target.DataContext;
			Contracts.IDragDropHandler dragDropHandler = GetDragDropInputHandler(targetNode);
			if (dragDropHandler == null)
			{
				TraceLogger.Warning("[RepositoryTreeViewInputHandler] Node '{0}' does not provide input handler for OnDragOver().", targetNode.ToString());
				e.Handled = false;
				return;
			}

			using (TraceLogger.CreateBracket($"[RepositoryTreeViewInputHandler] Handle StartDrag() in '{dragDropHandler}'"))
			{
				try
				{
					e.Effects = dragDropHandler.OnDragOver(targetNode, e);
				}
				catch (Exception ex)
				{
					TraceLogger.Error("[RepositoryTreeViewInputHandler] Unhandled error occured in input handler");
					TraceLogger.Error("[RepositoryTreeViewInputHandler] {0}", ex.ToString());
				}
			}
		}

		public void EndDrag(MultiSelectTreeView.Controls.MultiSelectTreeView tree, MultiSelectTreeViewItem item)
		{
		}

		public void OnPreviewDrop(MultiSelectTreeViewItem target, DragEventArgs e)
		{
		}

		#endregion

		#region Implementation of IKeyboardHandler

		public void OnPreviewKeyDown(MultiSelectTreeViewItem treeViewItem, KeyEventArgs e)
		{
		}

		public void OnPreviewKeyUp(MultiSelectTreeViewItem treeViewItem, KeyEventArgs e)
		{
		}

		public void OnPreviewKeyDown(MultiSelectTreeView.Controls.MultiSelectTreeView tree, KeyEventArgs e)
		{
		}

		public void OnPreviewKeyUp(MultiSelectTreeView.Controls.MultiSelectTreeView tree, KeyEventArgs e)
		{
		}
		
		/// <summary>
		/// Return and Escape are handled by the default keys before any node handler is asked.
		/// </summary>
		public void OnKeyDown(MultiSelectTreeViewItem treeViewItem, KeyEventArgs e)
		{
			if (HandleDefaultNodeKeys(treeViewItem, e))
			{
				TraceLogger.Info("[RepositoryTreeViewInputHandler] Combination '{0}' was handled by default input handler.", GetKeyCombination(e));
				return;
			}
			
			NodeViewModel targetNode = (NodeViewModel) treeViewItem.DataContext;
			Contracts.IKeyboardHandler keyboardHandler = GetKeyboardInputHandler(targetNode);
			if (keyboardHandler == null)
			{
				TraceLogger.Warning("[RepositoryTreeViewInputHandler] Node '{0}' does not provide input handler for OnKeyDown().", targetNode.ToString());
				e.Handled = false;
				return;
			}
			
			using (TraceLogger.CreateBracket($"Handle OnKeyDown() in '{keyboardHandler}'"))
			{
				try
				{
					e.Handled = keyboardHandler.OnKeyDown(targetNode, e);
				}
				catch (FileOperationException foe)
				{
					// Any FileOperationException from a key press is reported as a move failure,
					// whatever its operation type, and the key counts as handled.
					RepositoryTree.RaiseMoveFailed(foe.FilePath, foe);
					e.Handled = true;
				}
				catch (Exception ex)
				{
					// Other failures leave the key unhandled so it can continue routing.
					e.Handled = false;
					TraceLogger.Error("[RepositoryTreeViewInputHandler] Unhandled error occured in input handler");
					TraceLogger.Error("[RepositoryTreeViewInputHandler] {0}", ex.ToString());
				}
			}
		}

		/// <summary>
		/// Default tree keys come first. Otherwise the handler of the last selected node receives
		/// all selected nodes. With no last selected item, the method returns without setting
		/// Handled.
		/// </summary>
		public void OnKeyDown(MultiSelectTreeView.Controls.MultiSelectTreeView tree, KeyEventArgs e)
		{
			if (HandleDefaultTreeKeys(e))
			{
				TraceLogger.Info("[RepositoryTreeViewInputHandler] Combination '{0}' was handled by default input handler.", GetKeyCombination(e));
				e.Handled = true;
				return;
			}
			
			if (tree.LastSelectedItem == null)
			{
				return;
			}

			NodeViewModel targetNode = (NodeViewModel) tree.LastSelectedItem;  
			Contracts.IKeyboardHandler keyboardHandler = GetKeyboardInputHandler(targetNode);
			if (keyboardHandler == null)
			{
				TraceLogger.Warning("[RepositoryTreeViewInputHandler] Node '{0}' does not provide input handler for OnKeyDown().", targetNode.ToString());
				e.Handled = false;
				return;
			}
			
			using (TraceLogger.CreateBracket($"[RepositoryTreeViewInputHandler] Handle OnKeyDown() in '{keyboardHandler}'"))
			{
				try
				{
					var nodes = RepositoryTree.SelectedItems.OfType<NodeViewModel>().ToList();
					e.Handled = keyboardHandler.OnKeyDown(nodes, e);
				}
				catch (Exception ex)
				{
					e.Handled = false;
					TraceLogger.Error("[RepositoryTreeViewInputHandler] Unhandled error occured in input handler");
					TraceLogger.Error("[RepositoryTreeViewInputHandler] {0}", ex.ToString());
				}
			}
		}

		public void OnKeyUp(MultiSelectTreeViewItem treeViewItem, KeyEventArgs e)
		{
		}

		static string GetKeyCombination(KeyEventArgs args)
		{
			var parts = new System.Collections.Generic.List<string>();
			if (args.KeyboardDevice.Modifiers != ModifierKeys.None)
			{
				parts.Add(args.KeyboardDevice.Modifiers.ToString());
			}
			
			if (args.Key != Key.None)
			{
				parts.Add(args.Key.ToString());
			}

			return parts.Count == 0 ? "<none>" : string.Join(", ", parts.ToArray());
		}

		/// <summary>
		/// Reads the current physical state of both Ctrl keys from the device, and either one
		/// counts.
		/// </summary>
		static bool IsCtrlKeyDown(KeyboardDevice keyboardDevice)
		{
			return keyboardDevice.IsKeyDown(Key.LeftCtrl) || keyboardDevice.IsKeyDown(Key.RightCtrl);
		}

		static bool IsShiftKeyDown(KeyboardDevice keyboardDevice)
		{
			return keyboardDevice.IsKeyDown(Key.LeftShift) || keyboardDevice.IsKeyDown(Key.RightShift);
		}

		/// <summary>
		/// Return runs the item's default action, the same one a double-click runs, and Escape
		/// clears the cut mark. A true result makes OnKeyDown skip the node handler.
		/// </summary>
		bool HandleDefaultNodeKeys(MultiSelectTreeViewItem item, KeyEventArgs args)
		{
			if (args.Key == Key.Return)
			{
				RepositoryTree.OnItemDefaultAction(item, args);
				return true;
			}

			if (args.Key == Key.Escape)
			{
				RepositoryTree.ClearCutMark();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Escape is checked before Ctrl, so it works with any modifiers. Shift is not checked for
		/// F, C and X, so Ctrl+Shift+C still copies. Refresh needs both Ctrl and Shift with F5.
		/// </summary>
		bool HandleDefaultTreeKeys(KeyEventArgs args)
		{
			if (args.Key == Key.Escape)
			{
				RepositoryTree.ClearCutMark();
				return true;
			}

			if (IsCtrlKeyDown(args.KeyboardDevice))
			{
				if (args.Key == Key.F)
				{
					RepositoryTree.RaiseSearchRequest();
					return true;
				}

				if (args.Key == Key.C)
				{
					RepositoryTree.CopySelectedNodes();
					return true;
				}

				if (args.Key == Key.X)
				{
					RepositoryTree.CutSelectedNodes();
					return true;
				}

				if (IsShiftKeyDown(args.KeyboardDevice) && args.Key == Key.F5)
				{
					RepositoryTree.Refresh();
					return true;
				}
			}
			
			return false;
		}

		#endregion

		#region Implementation of IMouseHandler

		/// <summary>
		/// Only records the clicked item on RepositoryTree; selection is left to the control.
		/// </summary>
		public void OnMouseDown(MultiSelectTreeViewItem treeViewItem, MouseButtonEventArgs e)
		{
			RepositoryTree.LastClickTarget = treeViewItem;
		}

		/// <summary>
		/// A press on the tree itself, rather than an item, records the tree as the click target
		/// and clears the selection.
		/// </summary>
		public void OnMouseDown(MultiSelectTreeView.Controls.MultiSelectTreeView tree, MouseButtonEventArgs e)
		{
			RepositoryTree.LastClickTarget = tree;
			tree.ClearSelection();
		}

		public void OnMouseDoubleClick(MultiSelectTreeViewItem treeViewItem, MouseButtonEventArgs e)
		{
			RepositoryTree.OnItemDefaultAction(treeViewItem, e);
		}		

		public void OnMouseUp(MultiSelectTreeViewItem treeViewItem, MouseButtonEventArgs e)
		{
		}

		public void OnMouseMove(MultiSelectTreeView.Controls.MultiSelectTreeView tree, MouseEventArgs e)
		{
		}

		#endregion

		#region static helper methods
		/// <summary>
		/// The drop is refused when a single path satisfies FileOperation.EqualsOrStartsWith with
		/// dropPath. It is also refused when FileOperation.IsParent(dropPath, f) holds for any
		/// file. An empty array is allowed, since Any returns false.
		/// </summary>
		static internal bool IsDropAllowed(string dropPath, string[] files)
		{
			if (files.Length == 1 && FileOperation.EqualsOrStartsWith(dropPath, files[0]))
			{
				return false;
			}

			return !files.Any(f => FileOperation.IsParent(dropPath, f));
		}

		/// <summary>
		/// A null node or factory gives null, which the callers log as a missing handler.
		/// </summary>
		static internal Contracts.IDragDropHandler GetDragDropInputHandler(NodeViewModel node)
		{
			INodeFactory factory = node?.Factory;
			return factory?.DragDropHandler;
		}

		static internal Contracts.IKeyboardHandler GetKeyboardInputHandler(NodeViewModel node)
		{
			INodeFactory factory = node?.Factory;
			return factory?.KeyboardHandler;
		}
		#endregion
	}
}
