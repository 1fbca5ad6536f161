/*
 * Wraps the removal of a diagram node as a bindable command. When run, it may ask the user to
 * confirm, then notifies the node. It then deletes the simulation component or feature of the node
 * and of its children, refreshes the view model, and redraws. The prompt defaults to Cancel, and
 * any answer other than OK stops the removal before anything changes.
 */
using LanviTix.CellDiagram.Interfaces.Nodes;
using BelneVel.CoreUtil.Windows.Input;
using System.Windows;
using System.Windows.Input;
using LanviTix.CellDiagram.UI.View;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.CellDiagram.UI.ViewModel.Command
{
	internal class RemoveNodeCommand
	{
		#region Private Fields

		private readonly IApplication application;
		private readonly IMessageBoxService messageBoxService;

		#endregion
		#region Public Constructors

		public ICellDiagramNodeView CellDiagramNode { get; }

		/// <summary>
		/// Each read creates a new RelayCommand bound to RemoveNode.
		/// </summary>
		public ICommand Command => new RelayCommand(RemoveNode);

		public RemoveNodeCommand(ICellDiagramNodeView cellDiagramNode, IApplication application,
			IMessageBoxService messageBoxService)
		{
			this.application = application;
			this.messageBoxService = messageBoxService;
			this.CellDiagramNode = cellDiagramNode;
		}

		#endregion Public Constructors

		#region Private Methods

		private void DeleteSimComponent()
		{
			// Children are handled before the node itself. A visual object that is both a
			// component and a feature receives both deletions.
			this.UpdateChildren(node =>
			{
				if (node?.VisualObject is ISimComponent childComponent)
				{
					application.World.DeleteComponent(childComponent);
				}
				if (node?.VisualObject is IFeature feature)
				{
					feature.Delete();
				}
			});
			if (CellDiagramNode.Node?.VisualObject is ISimComponent component)
			{
				application.World.DeleteComponent(component);
			}
			if (CellDiagramNode.Node?.VisualObject is IFeature conFeature)
			{
				conFeature.Delete();
			}
		}

		private void RemoveNode(object o)
		{
			var cellViewModel = CellDiagramNode;
			if (cellViewModel.Node.IsRemoveIconVisible && cellViewModel.Node.ShowRemoveNodeWarning &&
				messageBoxService.Show(Application.Current?.MainWindow, Properties.Resource.RemoveNodeCommandWarning,
					Properties.Resource.RemoveNodeCommandCaption, MessageBoxButton.OKCancel,
					MessageBoxImage.Exclamation, MessageBoxResult.Cancel) != MessageBoxResult.OK)
			{
				return;
			}
			cellViewModel.Node.OnDeleting();
			this.DeleteSimComponent();
			cellViewModel.UpdateViewModel();
			cellViewModel.WindowRender();
		}

		private void UpdateChildren(System.Action<INode> action)
		{
			// Only category nodes have their children processed; for any other node the action
			// never runs.
			if (!(CellDiagramNode.Node is ICategoryNode))
			{
				return;
			}
			foreach (var treeNode in CellDiagramNode.Children)
			{
				if (treeNode is ICellDiagramNodeView childnode && childnode.Node.VisualObject != null)
				{
					action(childnode.Node);
				}
			}
		}

		#endregion Private Methods
	}
}
