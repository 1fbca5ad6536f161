/*
 * Manages the observable condition tree: it toggles a node's checked state, deletes nodes, creates
 * or changes nodes from EditorViewModel data, and offers FinishNodeOperation and SetEditor steps.
 */
using System.Collections.ObjectModel;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.Filtering.ViewModel
{
    public interface IFilteringViewModel
    {
        ObservableCollection<IConditionViewModel> Tree { get; }

        void ChangeCheckedState([NotNull] IConditionViewModel node);

        void DeleteNode([NotNull] IConditionViewModel node);

        /// <summary>
        /// The node may be null here and in NewNode, unlike in the other methods.
        /// </summary>
        void ChangeNode([CanBeNull] IConditionViewModel node, [NotNull] EditorViewModel editorInfo);

        void NewNode([CanBeNull] IConditionViewModel node, [NotNull] EditorViewModel editorInfo);

        void FinishNodeOperation([NotNull] IConditionViewModel node);

        void SetEditor();
    }
}
