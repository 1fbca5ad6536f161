using BelneVel.Diff.ViewModels.Adapter;
using BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.Managers
{
    public class ToolBaseMergeManager : MadaMergeManagerBase
        <object, ToolBaseGroupViewModel, TreeModelBase>
    {
        /// <summary>
        /// Does nothing, because no merge node is ever built for tool/base data.
        /// </summary>
        public override void ApplySelectionToModel(MadaMergeNodeViewModel<object> data)
        {
            //Es gibt im aktuellen MADA-Compare kein MergeViewModel für Toolbase-Daten
        }

        public override MadaMergeNodeViewModel<object> CreateChildViewModel(TreeModelBase childModelData)
        {
            //Anm.: Es gibt im aktuellen MADA-Compare kein MergeViewModel für Toolbase-Daten.
            return null;
        }

        /// <summary>
        /// Returning null drops this area from the merge tree, but the model still gets its
        /// actual-object flag when it has changes.
        /// </summary>
        public override MadaMergeNodeViewModel<object> SetupRootViewModel(MadaMergeNodeViewModel<object> viewModel, ToolBaseGroupViewModel parentModelData)
        {
            //Der TargetViewModel-Knoten darf nicht verändert werden (wir haben am Ziel-Roboter keine Modifikationsnotwendigkeiten)
            //Damit der Button angeboten wird, hier das entsprechende Flag setzen
            if (parentModelData.HasChanges)
                parentModelData.IsActualObjectSelected = true;

            return null;
        }
    }
}
