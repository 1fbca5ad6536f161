/*
 * Reapplies the save-as dialog's filters. It copies the current filter values from the dialog view
 * model into a CellsFilter and lets the executor set visibility on the cell and controller nodes.
 * It then refreshes the cells view and each cell's children view so that the changed nodes are
 * shown.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.Dialogs.SaveAsDialog
{
    public class SaveAsDialogFilterChangedCommand : ParameterlessCommandBase
    {
        private readonly ISaveAsDialogViewModel saveAsDialogViewModel;
        private readonly ICellsFilterExecutor cellsFilterExecutor;

        public SaveAsDialogFilterChangedCommand([NotNull] ISaveAsDialogViewModel saveAsDialogViewModel, [NotNull] ICellsFilterExecutor cellsFilterExecutor)
        {
            if (saveAsDialogViewModel == null)
            {
                throw new ArgumentNullException(nameof(saveAsDialogViewModel));
            }

            if (cellsFilterExecutor == null)
            {
                throw new ArgumentNullException(nameof(cellsFilterExecutor));
            }

            this.saveAsDialogViewModel = saveAsDialogViewModel;
            this.cellsFilterExecutor = cellsFilterExecutor;
        }

        public override bool CanExecute()
        {
            // Filtering is disabled while Cells is null or empty.
            return this.saveAsDialogViewModel.Cells != null && this.saveAsDialogViewModel.Cells.Any();
        }

        public override void Execute()
        {
            CellsFilter cellsFilter = new CellsFilter
            {
                ControllerTypeFilter = this.saveAsDialogViewModel.ControllerTypeFilter,
                LocalizedShowAllText = this.saveAsDialogViewModel.LocalizedShowAllText,
                TextFilter = this.saveAsDialogViewModel.FilterText,
                VersionText = this.saveAsDialogViewModel.VersionText
            };

            this.cellsFilterExecutor.Filter(saveAsDialogViewModel.Cells, cellsFilter);

            // Refresh rebuilds the view after the executor has changed node visibility; the cells
            // view is refreshed first, then each child view.
            this.saveAsDialogViewModel.CellsCollectionView.Refresh();

            foreach (var cellNode in this.saveAsDialogViewModel.Cells)
            {
                cellNode.ChildrenCollectionView.Refresh();
            }
        }
    }
}
