/*
 * Wraps one TraceMotionInfo as a child node under a TraceInfoAdapter. It passes the point's name,
 * load, signal, raw data and times through read-only. The parent is fixed when the node is built
 * and cannot be replaced later. Expansion is driven by the check state, and the node starts
 * collapsed because isExpanded is never set in the constructor.
 */
namespace BelneVel.WorkVisual.Trace.Analysis.ViewModel.Adapters
{
    using System;
    using System.Linq.Expressions;

    using JetBrains.Annotations;

    using BelneVel.WorkVisual.Trace.Analysis.util;
    using BelneVel.WorkVisualCommonUI.TreeList;

    public class TraceMotionInfoAdapter : CheckableHierarchicalItemBase
    {
        private readonly TraceInfoAdapter parent;

        private readonly TraceMotionInfo traceMotionInfo;

        private bool isExpanded;

        /// <summary>
        /// Both arguments are required. The parent stored here is what CheckableParent returns, so
        /// walking up the tree depends on it.
        /// </summary>
        public TraceMotionInfoAdapter([NotNull] TraceMotionInfo traceMotionInfo, [NotNull] TraceInfoAdapter parent)
        {
            if (traceMotionInfo == null)
            {
                throw new ArgumentNullException(nameof(traceMotionInfo));
            }

            if (parent == null)
            {
                throw new ArgumentNullException(nameof(parent));
            }

            this.traceMotionInfo = traceMotionInfo;
            this.parent = parent;
        }

        public override CheckableHierarchicalItemBase CheckableParent
        {
            get => parent;

            protected set => throw new InvalidOperationException("changing of parent is not supported.");
        }

        public override string DisplayName => traceMotionInfo.PointName;

        public Load Load => traceMotionInfo.Load;

        public string RawData => traceMotionInfo.RawData;

        public bool HasEndTime => traceMotionInfo.HasEndTime;

        public string Signal => traceMotionInfo.Signal;

        public double Time => traceMotionInfo.Time;

        public bool IsExpanded
        {
            get => isExpanded;

            set
            {
                if (IsExpanded == value)
                {
                    return;
                }

                isExpanded = value;
                FirePropertyChanged(() => IsExpanded);
            }
        }

        public override bool? IsChecked
        {
            get => base.IsChecked;

            set
            {
                base.IsChecked = value;

                // Null (the indeterminate state) also counts as not false here. For example, a
                // partly checked node expands, and only an explicit false collapses it.
                if (IsChecked != false)
                {
                    IsExpanded = true;
                }
                else
                {
                    IsExpanded = false;
                }
            }
        }

        public double EndTime => traceMotionInfo.EndTime;
    }
}
