/*
 * Wraps a TraceInfo as the root node of a checkable tree. It passes the trace's fields through
 * read-only and keeps its own expanded flag, which starts true. As a root node, CheckableParent
 * always returns null, and any attempt to set it throws. Checking the node expands it, so its
 * motion-point children come into view when the trace is selected.
 */
namespace BelneVel.WorkVisual.Trace.Analysis.ViewModel.Adapters
{
    using System;
    using System.Linq.Expressions;

    using JetBrains.Annotations;

    using BelneVel.WorkVisual.Trace.Analysis.util;
    using BelneVel.WorkVisualCommonUI.TreeList;

    public class TraceInfoAdapter : CheckableHierarchicalItemBase
    {
        private readonly TraceInfo traceInfo;

        private bool isExpanded;

        /// <summary>
        /// Null is rejected here so that every pass-through property below can read traceInfo
        /// without checking it.
        /// </summary>
        public TraceInfoAdapter([NotNull] TraceInfo traceInfo)
        {
            if (traceInfo == null)
            {
                throw new ArgumentNullException(nameof(traceInfo));
            }

            this.traceInfo = traceInfo;
            isExpanded = true;
        }

        public DateTime Begin => traceInfo.Begin;

        public override CheckableHierarchicalItemBase CheckableParent
        {
            get => null;

            protected set => throw new InvalidOperationException("changing of parent is not supported.");
        }

        public override string DisplayName => traceInfo.TraceName;

        public string RobotType => traceInfo.RobotType;

        public string TraceDirectory => traceInfo.TraceDirectory;

        public string TraceHelperName => traceInfo.TraceHelperName;

        public int TriggerID => traceInfo.TriggerID;

        public bool IsExpanded
        {
            get => isExpanded;

            set
            {
                // Change notification is raised only when the value really changes, so setting the
                // same value again does not refresh the bindings.
                if (isExpanded == value)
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

                // The value is read back through the getter after the base setter has run, so
                // whatever the base class stored decides the outcome. Unchecking, or an
                // indeterminate state, leaves the expansion as it was.
                if (IsChecked == true)
                {
                    IsExpanded = true;
                }
            }
        }
    }
}
