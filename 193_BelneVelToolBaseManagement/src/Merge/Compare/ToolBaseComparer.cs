/*
 * Builds a slot-by-slot comparison of the base frames or tools of two device controllers for a
 * merge view. CompareBases and CompareTools follow the same path. PrepareMergeData makes an empty,
 * disabled placeholder node for every index from 1 up to the larger of the two counts. Group pairs
 * the real target and source references by index and marks their property differences. Union lays
 * the grouped nodes over the placeholders, and Compare then sets each node's merge action, enabled
 * state and tooltip. Nodes are matched by their GetIndex value throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Merge;
using BelneVel.ToolBaseManagement.Properties;

namespace BelneVel.ToolBaseManagement.Merge.Compare
{
    /// <summary>
    /// Provides methods to compare <see cref="PhysicalObject"/>s
    /// </summary>
    internal class ToolBaseComparer : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBaseComparer"/> class.
        /// </summary>
        /// <param name="mergeDataFactory"></param>
        public ToolBaseComparer([NotNull] IToolBaseMergeDataFactory mergeDataFactory, [NotNull] IToolBaseManagement toolBaseManagement)
        {
            if (mergeDataFactory == null)
            {
                throw new ArgumentNullException(nameof(mergeDataFactory));
            }

            if (toolBaseManagement == null)
            {
                throw new ArgumentNullException(nameof(toolBaseManagement));
            }

            this.ToolBaseManagement = toolBaseManagement;
            this.Factory = mergeDataFactory;
        }

        /// <summary>
        /// Gets the tool base management.
        /// </summary>
        /// <value>
        /// The tool base management.
        /// </value>
        public IToolBaseManagement ToolBaseManagement { get; }

        /// <summary>
        /// Gets the merge data factory.
        /// </summary>
        /// <value>
        /// The merge data factory.
        /// </value>
        internal IToolBaseMergeDataFactory Factory { get; }

        /// <summary>
        /// Compares the <paramref name="target"/> <see cref="PhysicalObject"/> values to <paramref name="source"/> <see cref="PhysicalObject"/> values
        /// </summary>
        /// <param name="target">The target device controller.</param>
        /// <param name="source">The source device controller.</param>
        /// <returns></returns>
        public IEnumerable<ToolBaseMergeNode> CompareBases([NotNull] IDeviceController target, [NotNull] IDeviceController source)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // The slot count comes from the service's count and not from the fetched lists, so
            // placeholders cover every slot the larger controller reports, even slots that hold no
            // base.
            int targetCount = this.ToolBaseManagement.GetBasesCount(target);
            int sourceCount = this.ToolBaseManagement.GetBasesCount(source);

            List<ToolBaseMergeNode> result = PrepareMergeData(Math.Max(targetCount, sourceCount)).ToList();
            // References with index 0 or below are dropped here. Ones above the reported count
            // still pass and are appended by Union after the placeholders.
            List<IFrameTcpBaseReference> targetBases = this.ToolBaseManagement.GetBases(target).Where(t => t.Index > 0).ToList();
            List<IFrameTcpBaseReference> sourceBases = this.ToolBaseManagement.GetBases(source).Where(t => t.Index > 0).ToList();
            // Example: target bases at 1 and 3, source bases at 3 and 4, counts 3 and 4. The
            // placeholders are slots 1 to 4, and Group gives [T1], [T3,S3] and [S4]. After Union,
            // slot 2 keeps its two empty elements, and in slots 1 and 4 the side Group left null
            // keeps its empty placeholder.
            IList<ToolBaseMergeNode> grouping = Group(Factory, targetBases, sourceBases);
            // ToList runs the lazy Union once. Compare then mutates the listed nodes, and that
            // same list is returned.
            var union = Union(result, grouping).ToList();
            // Compare has to run after Union so that it sees the final pair in each slot.
            foreach (ToolBaseMergeNode item in union)
            {
                this.Compare(item);
            }

            return union;
        }

        /// <summary>
        /// Compares the <paramref name="target"/> <see cref="PhysicalObject"/> values to <paramref name="source"/> <see cref="PhysicalObject"/> values
        /// </summary>
        /// <param name="target">The target device controller.</param>
        /// <param name="source">The source device controller.</param>
        /// <returns></returns>
        public IEnumerable<ToolBaseMergeNode> CompareTools([NotNull] IDeviceController target, [NotNull] IDeviceController source)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Same steps as CompareBases, but with the tool count and the tool references.
            int targetCount = this.ToolBaseManagement.GetToolsCount(target);
            int sourceCount = this.ToolBaseManagement.GetToolsCount(source);

            List<ToolBaseMergeNode> result = PrepareMergeData(Math.Max(targetCount, sourceCount)).ToList();
            List<IFrameTcpBaseReference> targetTools = this.ToolBaseManagement.GetTools(target).Where(t => t.Index > 0).ToList();
            List<IFrameTcpBaseReference> sourceTools = this.ToolBaseManagement.GetTools(source).Where(t => t.Index > 0).ToList();
            IList<ToolBaseMergeNode> grouping = Group(Factory, targetTools, sourceTools);
            var union = Union(result, grouping).ToList();
            foreach (ToolBaseMergeNode item in union)
            {
                this.Compare(item);
            }

            return union;
        }

        /// <summary>
        /// Groups the target and source <see cref="PhysicalObject"/>s into on single list.
        /// </summary>
        /// <param name="factory">The object creataion factory instance.</param>
        /// <param name="target">The target frames.</param>
        /// <param name="source">The source frames.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">
        /// factory
        /// or
        /// target
        /// or
        /// source
        /// </exception>
        internal static IList<ToolBaseMergeNode> Group(
                                        [NotNull] IToolBaseMergeDataFactory factory,
                                        [NotNull] IList<IFrameTcpBaseReference> target,
                                        [NotNull] IList<IFrameTcpBaseReference> source)
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Every target reference starts its own node. A source reference then joins the first
            // node whose index equals its own, or gets a new source-only node.
            List<ToolBaseMergeNode> result = target.Select(e => new ToolBaseMergeNode { Target = factory.Create(e) }).ToList();

            foreach (IFrameTcpBaseReference sourceElement in source)
            {
                // This is a linear search for each source element, so the cost grows with target
                // count times source count.
                ToolBaseMergeNode existingNode = result.FirstOrDefault(r => r.GetIndex() == sourceElement.Index);
                if (existingNode != null)
                {
                    existingNode.Source = factory.Create(sourceElement);
                    continue;
                }

                result.Add(new ToolBaseMergeNode { Source = factory.Create(sourceElement) });
            }

            // Property differences are marked here, before Union, while each node holds only real
            // elements or null and no placeholders.
            UpdatePropertyDiff(result);

            return result;
        }

        /// <summary>
        /// Prepares the merge data.
        /// </summary>
        /// <param name="elementsCount">The elements count.</param>
        /// <returns>Returns a list of <see cref="ToolBaseMergeNode"/>s</returns>
        internal IEnumerable<ToolBaseMergeNode> PrepareMergeData(int elementsCount)
        {
            // Lazy; indices run from 1 to elementsCount, and a count of 0 or less yields nothing.
            // Each placeholder starts disabled and equal until Compare rewrites it.
            for (int index = 1; index <= elementsCount; index++)
            {
                var target = new EmptyMergeElement(index);
                var source = new EmptyMergeElement(index);
                yield return new ToolBaseMergeNode
                                       {
                                           Target = target,
                                           Source = source,
                                           IsEnabled = false,
                                           IsEqual = true
                                       };
            }
        }

        /// <summary>
        /// Decides a node's state from which sides are present according to IsNull and, when both
        /// sides are present, from Equals.
        /// </summary>
        internal void Compare([NotNull] ToolBaseMergeNode mergeNode)
        {
            if (mergeNode == null)
            {
                throw new ArgumentNullException(nameof(mergeNode));
            }

            ToolBaseMergeElement target = mergeNode.Target;
            ToolBaseMergeElement source = mergeNode.Source;

            // A slot with neither side present stays disabled and gets the no-element tooltip.
            mergeNode.IsEnabled = !target.IsNull() || !source.IsNull();
            if (mergeNode.IsEnabled == false)
            {
                mergeNode.ToolTip = Resources.NoElementAvailable;

                // Nothing to do, we can skip the rest after reporting the empty slot.
                return;
            }

            if (!target.IsNull() && source.IsNull())
            {
                // Deletion
                mergeNode.MergeAction = MergeAction.Delete;
                mergeNode.IsEqual = false;
                // The tool or base wording comes from the side that exists: the target for a
                // delete, the source for an add.
                mergeNode.ToolTip = GetToolTip(mergeNode.MergeAction, mergeNode.Target is ToolMergeElement);
            }

            if (target.IsNull() && !source.IsNull())
            {
                // Addition
                mergeNode.MergeAction = MergeAction.Add;
                mergeNode.IsEqual = false;
                mergeNode.ToolTip = GetToolTip(mergeNode.MergeAction, mergeNode.Source is ToolMergeElement);
            }

            // With both sides present, object.Equals calls the target's Equals after its null
            // checks. An equal pair is disabled because there is nothing to merge, and an unequal
            // pair becomes a Change.
            if (mergeNode.MergeAction != MergeAction.Delete && mergeNode.MergeAction != MergeAction.Add)
            {
                mergeNode.IsEqual = Equals(target, source);
                mergeNode.IsEnabled = !mergeNode.IsEqual;
                if (mergeNode.IsEqual == false)
                {
                    mergeNode.MergeAction = MergeAction.Change;
                }

                // For an equal pair MergeAction keeps its prior value, so GetToolTip returns null
                // unless that value is Change, Add or Delete.
                mergeNode.ToolTip = GetToolTip(mergeNode.MergeAction, mergeNode.Target is ToolMergeElement);
            }

            // SupportsMerge has the last word: when it refuses, the node is disabled and its
            // reason replaces any tooltip set above.
            string toolTip;
            if (!mergeNode.SupportsMerge(out toolTip))
            {
                mergeNode.IsEnabled = false;
                mergeNode.ToolTip = toolTip;
            }
        }

        /// <summary>
        /// Maps an action and an element kind to a resource text; any other action gives null.
        /// </summary>
        private string GetToolTip(MergeAction mergeAction, bool isTool)
        {
            switch (mergeAction)
            {
                case MergeAction.Change:
                    return isTool ? Resources.ToolWillBeChanged : Resources.BaseWillBeChanged;

                case MergeAction.Add:
                    return isTool ? Resources.ToolWillBeAdded : Resources.BaseWillBeAdded;

                case MergeAction.Delete:
                    return isTool ? Resources.ToolWillBeDeleted : Resources.BaseWillBeDeleted;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Releases nothing; it only sets the flag, and a repeated call returns at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed == true)
            {
                return;
            }

            this.disposed = true;
        }

        /// <summary>
        /// Synthesizes the specified values.
        /// </summary>
        /// <param name="first">The first values.</param>
        /// <param name="second">The second values.</param>
        /// <returns>returns a list of <see cref="ToolBaseMergeNode"/></returns>
        private static IEnumerable<ToolBaseMergeNode> Union(IList<ToolBaseMergeNode> first, IList<ToolBaseMergeNode> second)
        {
            // Dictionary.Add throws ArgumentException if two nodes in the same list share an
            // index.
            var firstValues = new Dictionary<int, ToolBaseMergeNode>(first.Count);
            first.ForEach(f => firstValues.Add(f.GetIndex(), f));

            var secondValues = new Dictionary<int, ToolBaseMergeNode>(second.Count);
            second.ForEach(s => secondValues.Add(s.GetIndex(), s));

            // A second-list node with the same index fills in only its non-null sides. Matched
            // entries are removed so that the last loop yields only unmatched nodes.
            foreach (var firstValue in firstValues)
            {
                ToolBaseMergeNode secondValue;
                if (secondValues.TryGetValue(firstValue.Key, out secondValue))
                {
                    if (secondValue.Target != null)
                    {
                        firstValue.Value.Target = secondValue.Target;
                    }

                    if (secondValue.Source != null)
                    {
                        firstValue.Value.Source = secondValue.Source;
                    }

                    secondValues.Remove(firstValue.Key);
                }

                yield return firstValue.Value;
            }

            // Nodes whose index is not in the first list, such as one above the reported count,
            // come last.
            foreach (var v in secondValues)
            {
                yield return v.Value;
            }
        }

        private static void UpdatePropertyDiff(List<ToolBaseMergeNode> result)
        {
            foreach (ToolBaseMergeNode item in result)
            {
                UpdatePropertyDiff(item);
            }
        }

        /// <summary>
        /// Marks differences on each side that is present: a name highlight when the names differ,
        /// the frame properties that differ and, for tools, the load data. Either side may be null,
        /// and the view-model helpers then receive null for the missing side.
        /// </summary>
        private static void UpdatePropertyDiff(ToolBaseMergeNode item)
        {
            bool isSameName = FrameViewModel.IsSameName(item.Target?.Name, item.Source?.Name);

            ToolBaseMergeElement target = item.Target;
            ToolBaseMergeElement source = item.Source;

            // The list of differing frame properties is computed once, and the same list is
            // applied to both sides.
            List<string> xyzAbcProperties = FrameViewModel.GetDifferentProperties(target?.FrameViewModel, source?.FrameViewModel).ToList();

            if (source != null)
            {
                item.Source.HighlightName = !isSameName;
                source.FrameViewModel.SetDiff(xyzAbcProperties);
            }

            if (target != null)
            {
                target.HighlightName = !isSameName;
                target.FrameViewModel.SetDiff(xyzAbcProperties);
            }

            source?.FrameViewModel.SetDiff(xyzAbcProperties);
            target?.FrameViewModel.SetDiff(xyzAbcProperties);

            var sourceTool = item.Source as ToolMergeElement;
            var targetTool = item.Target as ToolMergeElement;

            List<string> weightLoadProperies = LoadDataViewModel.GetDifferentProperties(targetTool?.LoadDataViewModel, sourceTool?.LoadDataViewModel).ToList();

            targetTool?.LoadDataViewModel.SetDiff(weightLoadProperies);
            sourceTool?.LoadDataViewModel.SetDiff(weightLoadProperies);

            // The check and determination view models are compared only when both sides are tools,
            // once in each direction so each view model is compared against the other.
            if (targetTool != null && sourceTool != null)
            {
                targetTool.LoadDataCheckViewModel.CompareProperties(sourceTool.LoadDataCheckViewModel);
                sourceTool.LoadDataCheckViewModel.CompareProperties(targetTool.LoadDataCheckViewModel);

                targetTool.LoadDataDeterminationViewModel.CompareProperties(sourceTool.LoadDataDeterminationViewModel);
                sourceTool.LoadDataDeterminationViewModel.CompareProperties(targetTool.LoadDataDeterminationViewModel);
            }
        }

        /// <summary>
        /// Indicates if <see cref="Dispose()"/> was already called.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Calls the virtual overload with true and then suppresses finalization, following the
        /// standard dispose pattern.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
