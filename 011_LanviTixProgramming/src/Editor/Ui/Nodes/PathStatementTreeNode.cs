/*
 * Shows a path statement as an initially expanded node whose children are its reference frames, or
 * a single MarkerTreeNode when it has none. The constructor adds those children only when the
 * robotics pack license check passes. After that, each DatabaseChanged event schedules at most one
 * deferred rebuild, which compares the children with the frames and recreates them on a mismatch.
 * A schema path statement that is not yet initialized cannot be removed or cloned, and its context
 * menu shrinks to the delete action. Drops onto this node are always refused.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using Caliburn.Micro;
using log4net;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using LanviTix.Programming.Editor.Ui.Controls;
using TelveVo.Licensor;
using LogManager = log4net.LogManager;

namespace LanviTix.Programming.Editor.Ui.Nodes
{
    internal class PathStatementTreeNode : TreeNodeViewModel
    {
        [SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling", Justification = "There is no other way to get the statements reference")]
        public PathStatementTreeNode(IPathStatement pathStatement, StatementTree ownerTree)
            : base(pathStatement, ownerTree)
        {
            IsExpanded = true;

            if (HasRoboticsPackLicense == true)
            {
                // With no reference frames, one marker child is added and the constructor returns
                // before reaching the frame loop.
                if (pathStatement.ReferenceFrames.Count == 0)
                {
                    var description = GetMarkerNodeText();
                    AddChild(new MarkerTreeNode(this)
                    {
                        Description = description
                    });
                    return;
                }

                foreach (IPositionFrame positionFrame in pathStatement.ReferenceFrames)
                {
                    TreeNodeViewModel node = NodeFactory.CreateNodeForSource(positionFrame, ownerTree);
                    AddChild(node);
                }
            }
        }

        public IPathStatement PathStatement => (IPathStatement)Source;

        /// <summary>
        /// Only a SchemaPathStatement can be uninitialized; any other path statement type counts as
        /// initialized.
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                var sps = PathStatement as SchemaPathStatement;
                return sps == null || sps.IsInitialized;
            }
        }

        public override bool IsRemovable => base.IsRemovable && IsInitialized;

        public override bool IsCloneable => base.IsCloneable && IsInitialized;

        public override bool CanHaveChildren => true;

        /// <summary>
        /// Computed once per process and cached in the static field. The field is set to false
        /// before any check, so a null feature set, a missing feature or an exception all leave
        /// false cached. The result is true only when the feature is listed under an ordinal name
        /// match and GetMainLicense returns non-null.
        /// </summary>
        [SuppressMessage("RFD", "RFD1001:SynchronousWorkInGetter")]
        private static bool HasRoboticsPackLicense
        {
            get
            {
                if (hasRoboticsPackLicense != null)
                {
                    return hasRoboticsPackLicense.Value;
                }

                hasRoboticsPackLicense = false;
                var licensing = IoC.Get<ILicensingService>();
                string roboticsPackName = LicenseFeatures.GetFeatureName(LicenseFeatures.Features.RoboticsPack);
                System.Collections.Generic.ISet<ProductFeature> features = licensing.VirtualConfiguration.MainProduct.Features;
                if (features == null)
                {
                    return hasRoboticsPackLicense.Value;
                }

                bool hasRoboticsPackFeature = features.Any((ProductFeature f) => f.Name.Equals(roboticsPackName, StringComparison.Ordinal));

                if (!hasRoboticsPackFeature)
                {
                    return hasRoboticsPackLicense.Value;
                }

                try
                {
                    hasRoboticsPackLicense = licensing.GetMainLicense(roboticsPackName, null) != null;
                }
                catch (Exception exception)
                {
                    // The exception is logged and swallowed, and the cached value stays false.
                    var log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
                    log?.Error(exception);
                }

                return hasRoboticsPackLicense.Value;
            }
        }

        public override bool CanAcceptData(IDataObject data, int position = -1)
        {
            return !Owner.IsReadOnly && base.CanAcceptData(data, position);
        }

        /// <summary>
        /// While the statement is uninitialized, the first opening lets the base build the menu,
        /// saves it, and swaps in a list holding only the delete action (empty if that action is
        /// absent). Later openings while still uninitialized return without calling the base, so
        /// the reduced list stays. Once the statement is initialized, the saved list is restored a
        /// single time and the base handler runs normally.
        /// </summary>
        public override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            if (!IsInitialized)
            {
                if (!restoreMenuItems)
                {
                    base.OnContextMenuOpening(e);
                    initializedMenuItems = MenuItems;

                    // Display only "Delete" menu item for unitialized PathStatements
                    var reducedMenuItems = new ObservableCollectionEx<IActionItem>();
                    IActionItem deleteActionItem = initializedMenuItems.FirstOrDefault(x => x.Id == "TeachContextDelete");
                    if (deleteActionItem != null)
                    {
                        reducedMenuItems.Add(deleteActionItem);
                    }

                    restoreMenuItems = true;
                    MenuItems = reducedMenuItems;
                    return;
                }
            }
            else
            {
                if (restoreMenuItems)
                {
                    restoreMenuItems = false;
                    MenuItems = initializedMenuItems;
                }

                base.OnContextMenuOpening(e);
            }
        }

        /// <summary>
        /// Refuses every drop at any position; the two DropNode overloads below do nothing to
        /// match.
        /// </summary>
        public override bool AcceptDrop(ITreeNode dragData, int position)
        {
            return false;
        }

        public override void DropNode(ITreeNode dragSource)
        {
            ////Intentionally left blank
        }

        public override void DropNode(ITreeNode dragSource, int index, ITreeNode dropTarget, DropType dropType)
        {
            ////Intentionally left blank
        }

        /// <summary>
        /// Returns early while _sourceConnected is set, so a connected node never subscribes to
        /// DatabaseChanged twice.
        /// </summary>
        public override void ConnectSource()
        {
            if (_sourceConnected)
            {
                return;
            }

            base.ConnectSource();
            PathStatement.DatabaseChanged += OnPathStatementDatabaseChanged;
        }

        public override void DisconnectSource()
        {
            if (!_sourceConnected)
            {
                return;
            }

            PathStatement.DatabaseChanged -= OnPathStatementDatabaseChanged;
            base.DisconnectSource();
        }

        /// <summary>
        /// Steps through both sequences together and returns true only when they have the same
        /// length and itemComparer holds for every pair at the same index; two empty sequences
        /// compare equal. Example: one marker child against { 0 } compares that pair, then both
        /// enumerators end together, giving true. With two children, the second step advances only
        /// the first enumerator, so the loop stops and the result is false.
        /// </summary>
        [SuppressMessage(
            "Reliability",
            "RS0037:Potential invalid cast of reference type 'T1' to generic type 'T1B'.",
            Justification = "T1 and T1B come from method argument type IEnumerable<T1>. It can be any class, but will always be either the same type T2, or a ScopeTreeNode")]
        private static bool ArrayCompare<T1, T2>(IEnumerable<T1> enum1, IEnumerable<T2> enum2, Func<T1, T2, bool> itemComparer)
        {
            bool areEqual = true;
            using (var enumeratorNode = enum1.GetEnumerator())
            using (var enumeratorFrames = enum2.GetEnumerator())
            {
                bool movedDataNode;
                bool movedRefFrame;
                do
                {
                    movedDataNode = enumeratorNode.MoveNext();
                    movedRefFrame = enumeratorFrames.MoveNext();
                    // Both sequences ended together with every pair matched; this is the only path
                    // that returns true.
                    if (!movedDataNode && !movedRefFrame)
                    {
                        return areEqual;
                    }
                }
                while (movedDataNode == movedRefFrame && itemComparer(enumeratorNode.Current, enumeratorFrames.Current));

                areEqual = false;
            }

            return areEqual;
        }

        /// <summary>
        /// Coalesces bursts of events: the first one sets the pending flag and queues one update,
        /// and later events are ignored until that update starts and clears the flag.
        /// </summary>
        [SuppressMessage("RFD", "RFD1001:SynchronousWorkInGetter")]
        [SuppressMessage("Maintainability", "CA1502:Avoid excessive complexity", Justification = "Event handler")]
        [SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling", Justification = "Event handler")]
        [SuppressMessage("Reliability", "RS0036:Invalid Argument on generic type", Justification = "Event handler")]
        [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "Source setter")]
        private void OnPathStatementDatabaseChanged(object sender, EventArgs e)
        {
            if (pathStatementUiUpdatePending)
            {
                return;
            }

            pathStatementUiUpdatePending = true;
            // Dispatcher.CurrentDispatcher is the dispatcher of the thread raising the event, so
            // the update runs on that thread.
            var pathStatementDatabaseChangedUpdateUi = new DispatcherOperationCallback(PathStatementDatabaseChangedUpdateUi);

            // udpate children after all events have been processed.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Send, pathStatementDatabaseChangedUpdateUi, null);
        }

        /// <summary>
        /// True from the moment a rebuild is queued until its callback begins.
        /// </summary>
        private bool pathStatementUiUpdatePending;
        /// <summary>
        /// True while the delete-only menu is shown in place of the saved full menu.
        /// </summary>
        private bool restoreMenuItems;
        /// <summary>
        /// Static cache shared by all PathStatementTreeNode instances; null until the license is
        /// first checked.
        /// </summary>
        private static bool? hasRoboticsPackLicense;

        /// <summary>
        /// The full menu built by the base handler, kept so it can be restored once the statement
        /// is initialized.
        /// </summary>
        private ObservableCollectionEx<IActionItem> initializedMenuItems;

        private object PathStatementDatabaseChangedUpdateUi(object arg)
        {
            // Cleared first so that DatabaseChanged events raised during this rebuild queue
            // another one.
            pathStatementUiUpdatePending = false;

            if (!IsValid)
            {
                return null;
            }

            bool areEqual;

            // With no frames, the expected children are one marker showing the current marker
            // text. The one-element array only sets that count of one; its value is never read.
            if (PathStatement.ReferenceFrames.Count == 0)
            {
                areEqual = ArrayCompare(
                    Children,
                    new int[] { 0 },
                    (item1, item2) => (item1 as MarkerTreeNode)?.Description == GetMarkerNodeText());
            }
            else
            {
                areEqual = ArrayCompare(
                    Children,
                    PathStatement.ReferenceFrames,
                    (item1, item2) => item1.Source == item2);
            }

            // On a mismatch, all children are discarded and rebuilt rather than patched.
            if (!areEqual)
            {
                ClearChildren();
                if (PathStatement.ReferenceFrames.Count == 0)
                {
                    var description = GetMarkerNodeText();
                    AddChild(new MarkerTreeNode(this)
                    {
                        Description = description
                    });
                }
                else
                {
                    foreach (IPositionFrame positionFrame in PathStatement.ReferenceFrames)
                    {
                        TreeNodeViewModel node = NodeFactory.CreateNodeForSource(positionFrame, Owner);
                        AddChild(node);
                    }
                }

                // Repeats the comparison after the rebuild; children that still differ from the
                // frames raise InvalidOperationException.
                if (PathStatement.ReferenceFrames.Count == 0)
                {
                    areEqual = ArrayCompare(
                        Children,
                        new int[] { 0 },
                        (item1, item2) => (item1 as MarkerTreeNode)?.Description == GetMarkerNodeText());
                }
                else
                {
                    areEqual = ArrayCompare(
                        Children,
                        PathStatement.ReferenceFrames,
                        (item1, item2) => item1.Source == item2);
                }

                if (!areEqual)
                {
                    throw new InvalidOperationException("Internal exception");
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the marker caption: with zero reference frames and 12 schema items it reads
        /// '&lt;no references, 12 positions&gt;', and any nonzero reference count gives '...'.
        /// </summary>
        private string GetMarkerNodeText()
        {
            if (PathStatement.ReferenceFramesCount == 0)
            {
                return $"<no references, {PathStatement.SchemaItemCount} positions>";
            }
            else
            {
                return "...";
            }
        }
    }
}
