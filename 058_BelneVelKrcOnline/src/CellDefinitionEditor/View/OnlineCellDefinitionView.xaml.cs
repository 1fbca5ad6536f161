/*
 * Hosts the cell definition diagram, with one OnlineCellDefinitionViewModel serving as both
 * binding context and diagram model. The diagram is laid out again when the view model requests a
 * refresh. The Delete key deletes the selected cells and controllers. The view owns the view model
 * and disposes it.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

using Northwoods.GoXam;

using BelneVel.KrcOnline.CellDefinitionEditor.ViewModel;

namespace BelneVel.KrcOnline.CellDefinitionEditor.View
{
    public partial class OnlineCellDefinitionView : UserControl, IDisposable
    {
        private readonly OnlineCellDefinitionViewModel viewModel;
        private bool disposed;

        public OnlineCellDefinitionView(OnlineCellDefinitionViewModel model)
        {
            viewModel = model;

            DataContext = viewModel;

            InitializeComponent();

            diagram.Model = model;
            // The diagram is assigned after InitializeComponent because the named element exists
            // only from then on; Modifiable lets the diagram edit the model.
            diagram.Model.Modifiable = true;

            viewModel.RefreshRequested += OnRefreshRequested;
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            viewModel.RefreshRequested -= OnRefreshRequested;

            // The flag makes repeated Dispose calls do nothing, so the view model is disposed only
            // once.
            disposed = true;

            viewModel.Dispose();
        }

        public void OnRefreshRequested(object sender, EventArgs e)
        {
            diagram.LayoutDiagram();
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Delete selected
            if (e.Key == Key.Delete)
            {
                if (diagram.SelectedParts.Count == 0)
                {
                    return;
                }

                // Cell groups and controller nodes are told apart by their data type before the
                // view model deletes them.
                var cellNodes = diagram.SelectedParts.OfType<Group>().
                    Where(n => n.Data is CellNodeViewModel). 
                    Select(n => n.Data as CellNodeViewModel).ToList();
                
 
                var otherControllerNodes = diagram.SelectedParts.OfType<Node>().
                    Where(n => n.Data is ControllerNodeViewModel). 
                    Select(n => n.Data as ControllerNodeViewModel).ToList();

                if ((otherControllerNodes.Count != 0) || (cellNodes.Count != 0))
                {
                    viewModel.DeleteSelection(cellNodes, otherControllerNodes);
                }
            }

            // Every key, not only Delete, is marked handled here.
            e.Handled = true;
        }
    }
}
