/*
 * Draws a thin colored bar across the overlay's width for each changed merge node, at the vertical
 * position its change mark reports. Clicking a bar scrolls that node into view. On getting a
 * visual parent, the overlay finds the nearest ScrollViewer and ItemsControl above it and creates
 * a change mark provider: a virtualizing one for VirtualizingMergeTreeView, a default one
 * otherwise. Provider notifications pass through a DelayInvoker set to 100 ms before the cached
 * marks are dropped and the overlay is redrawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using BelneVel.CoreUtil.Misc;

namespace BelneVel.Merge.UI.MergeActionOverlay
{
    internal class ScrollOverlay : FrameworkElement
    {
        public ScrollOverlay()
        {
            noPen = new Pen(null, 0);
            drawnChangeMarks = new List<System.Tuple<Rect, IMergeNodeChangeMark>>();
            delayInvoker = new DelayInvoker(Refresh, TimeSpan.FromMilliseconds(100));
            brushes = InitializeBrushes();
            lastChangeMarks = null;
        }

        /// <summary>
        /// Every overlay shows a hand cursor and rounds layout to whole pixels unless set
        /// otherwise.
        /// </summary>
        static ScrollOverlay()
        {
            CursorProperty.OverrideMetadata(typeof(ScrollOverlay), new FrameworkPropertyMetadata(Cursors.Hand));
            UseLayoutRoundingProperty.OverrideMetadata(typeof(ScrollOverlay), new FrameworkPropertyMetadata(true));
        }

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);

            // The old subscriptions and provider are released first, so a reparented overlay stops
            // listening to the previous scroll viewer and tree.
            if (scrollViewer != null)
            {
                scrollViewer.ScrollChanged -= OnScrollChanged;
            }
            scrollViewer = null;
            if (changeMarksProvider != null)
            {
                changeMarksProvider.Dispose();
                changeMarksProvider.ChangeMarksChanged -= OnChangeMarksChanged;
                changeMarksProvider = null;
            }

            scrollViewer = GetVisualParent<ScrollViewer>(this);
            if (scrollViewer == null)
            {
                return;
            }

            scrollViewer.ScrollChanged += OnScrollChanged;

            var itemsControl = GetVisualParent<ItemsControl>(this);
            // Without an ItemsControl above, only scrolling is hooked and nothing is drawn,
            // because OnRender returns early while the provider is null.
            if (itemsControl == null)
            {
                return;
            }

            changeMarksProvider = itemsControl is VirtualizingMergeTreeView
                ? (IChangeMarksProvider)new VirtualizingChangeMarksProvider(itemsControl, scrollViewer)
                : new DefaultChangeMarksProvider(itemsControl, scrollViewer);
            changeMarksProvider.ChangeMarksChanged += OnChangeMarksChanged;
        }

        protected override void OnRender(DrawingContext dc)
        {
            // Clearing this on every render means clicks are tested only against bars that are
            // currently drawn.
            drawnChangeMarks.Clear();

            if (changeMarksProvider == null)
            {
                return;
            }

            // Uses the cached marks when there are any. A fresh list is fetched only after Refresh
            // or a viewport height change has cleared the cache.
            var changeMarks = lastChangeMarks ?? changeMarksProvider.GetChangeMarks();
            if (changeMarks != null)
            {
                foreach (var changeMark in changeMarks)
                {
                    // None marks are skipped before the brush lookup, which has entries only for
                    // Change, Add and Delete.
                    if (changeMark.MergeAction == MergeAction.None)
                    {
                        continue;
                    }

                    // Each bar is 2 high and spans the full width; for example, a mark at Y 120
                    // fills 120 to 122.
                    var changeMarkRect = new Rect(0, changeMark.Y, RenderSize.Width, ChangeMarkHeight);
                    dc.DrawRectangle(GetBrushForMergeAction(changeMark.MergeAction, changeMark.SourceSelected), noPen, changeMarkRect);

                    drawnChangeMarks.Add(new System.Tuple<Rect, IMergeNodeChangeMark>(changeMarkRect, changeMark));
                }
            }

            lastChangeMarks = changeMarks;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            var mousePosition = e.GetPosition(this);

            // The first drawn bar whose widened rectangle contains the point wins. A click away
            // from every bar does nothing.
            var drawnChangeMark = drawnChangeMarks.FirstOrDefault(d => CustomHitTest(d.Item1, mousePosition));
            drawnChangeMark?.Item2.BringIntoView();
        }

        /// <summary>
        /// Widens the rectangle by 1 on each side, so a 2-high bar at Y 120 is hit anywhere from
        /// 119 to 123.
        /// </summary>
        private static bool CustomHitTest(Rect rect, Point pt) => new Rect(rect.X - HitTestMargin, rect.Y - HitTestMargin, rect.Width + 2 * HitTestMargin, rect.Height + 2 * HitTestMargin).Contains(pt);

        private static T GetVisualParent<T>(DependencyObject current)
            where T : FrameworkElement
        {
            for (var parent = VisualTreeHelper.GetParent(current);
                parent != null;
                parent = VisualTreeHelper.GetParent(parent))
            {
                var frameworkElement = parent as T;
                if (frameworkElement != null)
                {
                    return frameworkElement;
                }
            }
            return default(T);
        }

        private static Dictionary<string, Brush> InitializeBrushes()
        {
            // Combines the three action brushes with three opacities into nine frozen clones. Each
            // is keyed by the source selection text followed by the action name.
            var resources = new Dictionary<MergeAction, Brush>
            {
                { MergeAction.Change, MergeBrushes.ChangeBrush},
                { MergeAction.Add, MergeBrushes.AddBrush},
                { MergeAction.Delete, MergeBrushes.DeleteBrush}
            };

            // Key false gives 0.5, the empty key for a null selection gives 0.7, and true gives
            // 0.9.
            var opacities = new Dictionary<string, double>
            {
                { false.ToString(), SourceClickableOpacity },
                { string.Empty, NotClickableOpacity },
                { true.ToString(), SourceNotClickableOpacity }
            };

            var result = new Dictionary<string, Brush>();
            foreach (var opacity in opacities)
            {
                foreach (var resource in resources)
                {
                    var brush = resource.Value.Clone();
                    brush.Opacity = opacity.Value;
                    brush.Freeze();

                    result.Add(opacity.Key + resource.Key, brush);
                }
            }

            return result;
        }

        private void OnChangeMarksChanged(object sender, EventArgs e)
        {
            delayInvoker.CallActionDelayed();
        }

        private Brush GetBrushForMergeAction(MergeAction mergeAction, bool? sourceSelected)
        {
            // A null selection converts to an empty string, so keys look like "FalseAdd", "Change"
            // or "TrueDelete".
            var key = Convert.ToString(sourceSelected) + mergeAction;
            return brushes[key];
        }

        private void Refresh()
        {
            lastChangeMarks = null;
            // Refresh can run on a thread other than the dispatcher's. In that case
            // InvalidateVisual is invoked synchronously through the dispatcher.
            if (Dispatcher.CheckAccess())
            {
                InvalidateVisual();
            }
            else
            {
                Dispatcher.Invoke(InvalidateVisual);
            }
        }

        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // A viewport height change drops the cached marks so they are fetched again. Plain
            // scrolling only repaints with the cached positions.
            if (e.ViewportHeightChange != 0)
            {
                lastChangeMarks = null;
            }
            InvalidateVisual();
        }

        private const double ChangeMarkHeight = 2;
        private const double HitTestMargin = 1;
        private const double SourceClickableOpacity = 0.5;
        private const double NotClickableOpacity = 0.7;
        private const double SourceNotClickableOpacity = 0.9;

        private readonly Dictionary<string, Brush> brushes;
        private readonly DelayInvoker delayInvoker;
        private readonly Pen noPen;
        private readonly List<System.Tuple<Rect, IMergeNodeChangeMark>> drawnChangeMarks;
        private IChangeMarksProvider changeMarksProvider;
        private ScrollViewer scrollViewer;
        private ICollection<IMergeNodeChangeMark> lastChangeMarks;
    }
}
