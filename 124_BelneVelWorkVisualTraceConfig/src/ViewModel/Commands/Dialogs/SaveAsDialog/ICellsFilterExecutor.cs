/*
 * Applies a CellsFilter to a list of cell nodes; both arguments are marked as not null.
 */
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using JetBrains.Annotations;
using System.Collections.Generic;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.Dialogs.SaveAsDialog
{
    public interface ICellsFilterExecutor
    {
        void Filter([NotNull]IList<CellNode> cellNodes, [NotNull] CellsFilter cellsFilter);
    }
}
