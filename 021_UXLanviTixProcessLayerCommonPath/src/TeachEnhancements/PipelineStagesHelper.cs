/*
 * Splits an ordered list of path snapper stages into four consecutive ranges (pre-filters,
 * original visualizers, main filters and preview visualizers) and reads or replaces each range in
 * place. A stage counts as a visualizer when it implements IPathVisualizer or is a
 * DebugFilterWrapper whose MyFilter does. Every boundary is recomputed from the current list on
 * each call, so the ranges stay consistent after any edit. Each range ends one before the next
 * range starts. Getters return snapshots, and setters remove the old range and insert the new
 * stages at its position.
 */
using System.Collections.Generic;
using System.Linq;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements
{
    public class PipelineStagesHelper
    {
        /// <summary>
        /// The caller's list itself; setters change it directly.
        /// </summary>
        private readonly IList<IPathSnapperStage> stages;

        public PipelineStagesHelper(IList<IPathSnapperStage> stages)
        {
            this.stages = stages;
        }

        public IEnumerable<IPathSnapperStage> MainFilters
        {
            // ToList copies the range, so the result is unaffected by later edits to the list.
            get { return SubRangeStages(this.MainFiltersStartIndex(), this.MainFiltersEndIndex()).ToList(); }
            set { this.ReplaceSubRangeStages(this.MainFiltersStartIndex(), this.MainFiltersEndIndex(), value); }
        }

        public IEnumerable<IPathSnapperStage> OriginalVisualizers
        {
            get { return SubRangeStages(this.OriginalVisualizersStartIndex(), this.OriginalVisualizersEndIndex()).ToList(); }
            set
            {
                ReplaceSubRangeStages(this.OriginalVisualizersStartIndex(), this.OriginalVisualizersEndIndex(), value);
            }
        }

        public IEnumerable<IPathSnapperStage> PreFilters
        {
            get { return SubRangeStages(this.PreFiltersStartIndex(), this.PreFiltersEndIndex()).ToList(); }
            set { this.ReplaceSubRangeStages(this.PreFiltersStartIndex(), this.PreFiltersEndIndex(), value); }
        }

        public IEnumerable<IPathSnapperStage> PreviewVisualizers
        {
            get { return SubRangeStages(this.PreviewVisualizersStartIndex(), this.PreviewVisualizersEndIndex()).ToList(); }
            set
            {
                this.ReplaceSubRangeStages(this.PreviewVisualizersStartIndex(), this.PreviewVisualizersEndIndex(),
                    value);
            }
        }

        /// <summary>
        /// Matches on the exact runtime type, not on subclasses, either of the stage or of the
        /// filter inside a DebugFilterWrapper; returns -1 for a null type or no match.
        /// </summary>
        public int IndexOfStageType(System.Type stageType)
        {
            if (stageType == null)
            {
                return -1;
            }

            var stage = this.stages.FirstOrDefault(x => x.GetType() == stageType ||
                                                        (x.GetType() == typeof(DebugFilterWrapper) &&
                                                         ((DebugFilterWrapper) x).MyFilter.GetType() == stageType));
            if (stage == null)
            {
                return -1;
            }

            return this.stages.IndexOf(stage);
        }

        public int MainFiltersEndIndex()
        {
            return this.PreviewVisualizersStartIndex() - 1;
        }

        /// <summary>
        /// Scans forward from the first visualizer to the first non-visualizer, so [F, F, V, V, F,
        /// F, V] gives 4; if every stage from there on is a visualizer it returns the visualizers'
        /// start, leaving the original-visualizer range empty.
        /// </summary>
        public int MainFiltersStartIndex()
        {
            var originalVisualizersStartIndex = this.OriginalVisualizersStartIndex();
            var count = this.stages.Count;
            for (var i = originalVisualizersStartIndex; i < count; i++)
            {
                if (!(this.stages[i] is IPathVisualizer))
                {
                    var wrapper = this.stages[i] as DebugFilterWrapper;
                    if (wrapper == null || !(wrapper.MyFilter is IPathVisualizer))
                    {
                        return i;
                    }
                }
            }

            return originalVisualizersStartIndex;
        }

        public int OriginalVisualizersEndIndex()
        {
            return this.MainFiltersStartIndex() - 1;
        }

        /// <summary>
        /// Index of the first visualizer, or 0 if there is none; then PreFilters ends at -1 and is
        /// empty, so with [F, F] both filters belong to MainFilters.
        /// </summary>
        public int OriginalVisualizersStartIndex()
        {
            var count = this.stages.Count;
            for (var i = 0; i < count; i++)
            {
                if (!(this.stages[i] is IPathVisualizer))
                {
                    var wrapper = this.stages[i] as DebugFilterWrapper;
                    if (wrapper == null || !(wrapper.MyFilter is IPathVisualizer))
                    {
                        continue;
                    }
                }

                return i;
            }

            return 0;
        }

        public int PreFiltersEndIndex()
        {
            return this.OriginalVisualizersStartIndex() - 1;
        }

        public int PreFiltersStartIndex()
        {
            return 0;
        }

        public int PreviewVisualizersEndIndex()
        {
            return this.stages.Count - 1;
        }

        /// <summary>
        /// Scans backward for the last non-visualizer and returns the index after it, so trailing
        /// visualizers form the preview range; [F, F, V, V, F, F, V] gives 6, and a list without
        /// non-visualizers gives Count.
        /// </summary>
        public int PreviewVisualizersStartIndex()
        {
            var count = this.stages.Count;

            for (var i = count - 1; i >= 0; i--)
            {
                if (!(this.stages[i] is IPathVisualizer))
                {
                    var wrapper = this.stages[i] as DebugFilterWrapper;
                    if (wrapper == null || !(wrapper.MyFilter is IPathVisualizer))
                    {
                        return i + 1;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Removes endIndex - startIndex + 1 stages at startIndex, then inserts the new stages in
        /// reverse at that same index so they end up in their given order; an empty range (endIndex
        /// = startIndex - 1) makes this a pure insert.
        /// </summary>
        private void ReplaceSubRangeStages(int startIndex, int endIndex, IEnumerable<IPathSnapperStage> newStages)
        {
            for (var index = startIndex; index <= endIndex; index++)
            {
                this.stages.RemoveAt(startIndex);
            }

            newStages = newStages.Reverse();
            foreach (var stage in newStages)
            {
                this.stages.Insert(startIndex, stage);
            }
        }

        /// <summary>
        /// When endIndex is startIndex - 1 the length is 0 and the result is empty.
        /// </summary>
        private IEnumerable<IPathSnapperStage> SubRangeStages(int startIndex, int endIndex)
        {
            var length = endIndex - startIndex + 1;
            return this.stages.Skip(startIndex).Take(length).Select(stage => stage);
        }
    }
}
