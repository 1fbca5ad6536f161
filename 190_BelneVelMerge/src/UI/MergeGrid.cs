using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.Merge.UI
{
    /// <summary>
    ///     Specialized <see cref="Grid" /> that is used for displaying menu items in the merge mode control.
    /// </summary>
    /// 
    /// <footnote>
    ///     The MergeGrid is based on SharedSizeGroup functionality of the Grid. It implements the IsSharedMergeScope property
    ///     which acts very similar to Grid.IsSharedSizeScope.
    /// </footnote>
    public class MergeGrid : Panel
    {
        /// <summary>
        ///     Identifies the Shared Merge Scope XAML attached property.
        /// </summary>
        public static readonly DependencyProperty IsSharedMergeScopeProperty;

        /// <summary>
        ///     Used to store the private shared merge scope.
        /// </summary>
        internal static readonly DependencyProperty PrivateSharedMergeScopeProperty;

        /// <summary>
        /// This mirrors the inherited PrivateSharedMergeScope value. It is null when neither the
        /// grid nor any ancestor has IsSharedMergeScope set to true.
        /// </summary>
        private SharedMergeScope currentSharedMergeScope;

        /// <summary>
        ///     Initializes static members of the <see cref="MergeGrid"/> class.
        /// </summary>
        static MergeGrid()
        {
            // Setting this to true on an element creates a scope for its whole subtree.
            IsSharedMergeScopeProperty = DependencyProperty.RegisterAttached(
                "IsSharedMergeScope",
                typeof(bool),
                typeof(MergeGrid),
                new FrameworkPropertyMetadata(false, OnIsSharedMergeScopePropertyChanged));

            // Inherits lets the scope object set on an ancestor reach every MergeGrid below it.
            PrivateSharedMergeScopeProperty = DependencyProperty.RegisterAttached(
                "PrivateSharedMergeScope",
                typeof(SharedMergeScope),
                typeof(MergeGrid),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

            // The change callback is added for MergeGrid only. Other elements just pass the
            // inherited value on, while each grid joins or leaves the scope as the value changes.
            PrivateSharedMergeScopeProperty.OverrideMetadata(
                typeof(MergeGrid),
                new FrameworkPropertyMetadata(OnPrivateSharedMergeScopePropertyChanged));
        }

        /// <summary>
        ///     Gets the child located in the left hand side container.
        /// </summary>
        /// 
        /// <value>
        ///     The left hand side child or <see langword="null" /> if none has been added.
        /// </value>
        private UIElement LeftControl
        {
            get
            {
                // Child order defines the layout: the first child is the left side, the last child
                // is the right side, and every child in between is a centre merge control.
                if (InternalChildren.Count < 1)
                {
                    return null;
                }

                return InternalChildren[0];
            }
        }

        /// <summary>
        ///     Gets the children which are located in the center.
        /// </summary>
        /// 
        /// <value>
        ///     The child in the center.
        /// </value>
        private IEnumerable<UIElement> MergeControls
        {
            get
            {
                // The first and last child are excluded, so with one or two children this yields
                // nothing.
                for (var i = 1; i < InternalChildren.Count - 1; ++i)
                {
                    yield return InternalChildren[i];
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the merge controls.
        /// </summary>
        private double MergeControlsWidth { get; set; }

        /// <summary>
        ///     Gets the child located in the right hand side container.
        /// </summary>
        /// 
        /// <value>
        ///     The right hand side child or <see langword="null" /> if none has been added.
        /// </value>
        private UIElement RightControl
        {
            get
            {
                // A single child counts only as the left control, so a right side needs at least
                // two children.
                if (InternalChildren.Count < 2)
                {
                    return null;
                }

                return InternalChildren[InternalChildren.Count - 1];
            }
        }

        /// <summary>
        ///     Gets the value of the <see cref="IsSharedMergeScopeProperty" />.
        /// </summary>
        /// 
        /// <param name="element">
        ///     The element.
        /// </param>
        /// 
        /// <returns>
        ///     The effective value of the shared merge scope.
        /// </returns>
        /// 
        /// <exception cref="ArgumentNullException">
        ///     When <paramref name="element" /> is <see langword="null" />.
        /// </exception>
        public static bool GetIsSharedMergeScope(UIElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            return (bool)element.GetValue(IsSharedMergeScopeProperty);
        }

        /// <summary>
        ///     Sets the value of <see cref="IsSharedMergeScopeProperty" />.
        /// </summary>
        /// 
        /// <param name="element">
        ///     The element.
        /// </param>
        /// 
        /// <param name="value">
        ///     The new value of the shared merge scope.
        /// </param>
        /// 
        /// <exception cref="ArgumentNullException">
        ///     When <paramref name="element" /> is <see langword="null" />.
        /// </exception>
        public static void SetIsSharedMergeScope(UIElement element, bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            element.SetValue(IsSharedMergeScopeProperty, value);
        }

        /// <summary>
        ///     Arranges the children of the <see cref="MergeGrid" />.
        /// </summary>
        /// 
        /// <param name="finalSize">
        ///     The space which is available for arrange.
        /// </param>
        /// 
        /// <returns>
        ///     The actual arranged size, which may differ from the passed size.
        /// </returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (InternalChildren.Count == 0)
            {
                return finalSize;
            }

            // Starting from the scope minimum gives every grid in a scope a centre column of the
            // same width. Outside a scope the minimum is 0.
            var sharedWidth = currentSharedMergeScope?.SharedMinWidth ?? 0;

            for (var i = 1; i < InternalChildren.Count - 1; ++i)
            {
                sharedWidth = Math.Max(InternalChildren[i].DesiredSize.Width, sharedWidth);
            }

            // Example: a final width of 400 and a sharedWidth of 80 give a halfWidth of 160. The
            // centre then spans x 160 to 240 and the right side x 240 to 400.
            var halfWidth = (finalSize.Width - sharedWidth) / 2;

            for (var i = 1; i < InternalChildren.Count - 1; ++i)
            {
                // All centre children get the same rectangle, so they overlap rather than sitting
                // side by side.
                InternalChildren[i].Arrange(new Rect(halfWidth, 0, sharedWidth, finalSize.Height));
            }

            if (InternalChildren.Count >= 1)
            {
                InternalChildren[0].Arrange(new Rect(0, 0, halfWidth, finalSize.Height));
            }

            if (InternalChildren.Count >= 2)
            {
                InternalChildren[InternalChildren.Count - 1].Arrange(new Rect(finalSize.Width - halfWidth, 0, halfWidth, finalSize.Height));
            }

            return finalSize;
        }

        /// <summary>
        ///     Measures the children of the <see cref="MergeGrid" />.
        /// </summary>
        /// 
        /// <param name="availableSize">
        ///     The size of the available space.
        /// </param>
        /// 
        /// <returns>
        ///     The desired size.
        /// </returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            if (InternalChildren.Count == 0)
            {
                return new Size();
            }

            var sharedHeight = 0.0;
            var sharedWidth = 0.0;
            foreach (UIElement child in MergeControls)
            {
                // The centre controls are measured first, with the full size, because their width
                // must be known before the sides can be sized.
                child.Measure(availableSize);
                sharedHeight = Math.Max(child.DesiredSize.Height, sharedHeight);
                sharedWidth = Math.Max(child.DesiredSize.Width, sharedWidth);
            }

            // Save largest item width.
            MergeControlsWidth = sharedWidth;

            // MergeControlsWidth must be set before this call. It holds this grid's own widest
            // centre control, not the shared width, and the scope compares it to decide whether
            // this grid is now the widest.
            currentSharedMergeScope?.NotifyMeasure(this);

            sharedWidth = Math.Max(sharedWidth, currentSharedMergeScope?.SharedMinWidth ?? 0);

            // Each side gets half of what remains, clamped at 0. Example: a width of 300 with a 60
            // centre gives 120 per side.
            var sizeOfChildren = new Size(Math.Max(0, (availableSize.Width - sharedWidth) / 2), availableSize.Height);

            var maxChildWidth = 0.0;

            UIElement leftControl = LeftControl;
            if (InternalChildren.Count >= 1)
            {
                leftControl.Measure(sizeOfChildren);
                sharedHeight = Math.Max(leftControl.DesiredSize.Height, sharedHeight);
                maxChildWidth = Math.Max(leftControl.DesiredSize.Width, maxChildWidth);
            }

            UIElement rightControl = RightControl;
            if (InternalChildren.Count >= 2)
            {
                rightControl.Measure(sizeOfChildren);
                sharedHeight = Math.Max(rightControl.DesiredSize.Height, sharedHeight);
                maxChildWidth = Math.Max(rightControl.DesiredSize.Width, maxChildWidth);
            }

            // Both sides are counted at the width of the wider one, so the centre stays in the
            // middle. The height is that of the tallest child.
            return new Size((2 * maxChildWidth) + sharedWidth, sharedHeight);
        }

        /// <summary>
        ///     Called when [is shared merge scope property changed].
        /// </summary>
        /// 
        /// <param name="d">
        ///     The Grid containing the IsSharedMergeScopeProperty that is changing.
        /// </param>
        /// 
        /// <param name="e">
        ///     A <see cref="DependencyPropertyChangedEventArgs" /> that contains the old and new values for this
        ///     change.
        /// </param>
        private static void OnIsSharedMergeScopePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Each true value creates a fresh scope, so grids under different scope roots never
            // share widths.
            if ((bool)e.NewValue == true)
            {
                var registry = new SharedMergeScope();
                d.SetValue(PrivateSharedMergeScopeProperty, registry);
            }
            else
            {
                // Clearing the value, rather than setting null, lets a scope inherited from a
                // further ancestor apply again.
                d.ClearValue(PrivateSharedMergeScopeProperty);
            }
        }

        /// <summary>
        ///     Called when [private shared merge scope property changed].
        /// </summary>
        /// 
        /// <param name="d">
        ///     The grid containing the PrivateSharedMergeScope that is changing.
        /// </param>
        /// 
        /// <param name="e">
        ///     A <see cref="DependencyPropertyChangedEventArgs" /> that contains the old and new values for this
        ///     change.
        /// </param>
        private static void OnPrivateSharedMergeScopePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var mergeGrid = (MergeGrid)d;

            if (mergeGrid.currentSharedMergeScope != null)
            {
                // The grid must leave the old scope first, or that scope keeps holding it and
                // invalidating it.
                mergeGrid.currentSharedMergeScope.Remove(mergeGrid);
                mergeGrid.currentSharedMergeScope = null;
            }

            mergeGrid.currentSharedMergeScope = mergeGrid.GetValue(PrivateSharedMergeScopeProperty) as SharedMergeScope;
            mergeGrid.currentSharedMergeScope?.Add(mergeGrid);
        }

        /// <summary>
        /// Provides required shared state for merge grids.
        /// </summary>
        private class SharedMergeScope
        {
            private readonly List<MergeGrid> registry;
            /// <summary>
            /// largestGrid is the grid whose width set sharedMinWidth. NotifyMeasure uses it to
            /// tell when a shrink requires a recomputation.
            /// </summary>
            private MergeGrid largestGrid;
            private double sharedMinWidth;

            /// <summary>
            /// Initializes a new instance of the <see cref="SharedMergeScope"/> class.
            /// </summary>
            public SharedMergeScope()
            {
                registry = new List<MergeGrid>();
                sharedMinWidth = 0;
                largestGrid = null;
            }

            /// <summary>
            /// Gets the width of the widest element.
            /// </summary>
            public double SharedMinWidth => sharedMinWidth;

            /// <summary>
            /// Adds the specified merge grid to the registry.
            /// </summary>
            /// <param name="mergeGrid">The merge grid.</param>
            public void Add(MergeGrid mergeGrid)
            {
                registry.Add(mergeGrid);

                // MergeControlsWidth stays 0 until the grid's first measure, so a newly created
                // grid rarely raises the minimum here. NotifyMeasure does that after measuring.
                if (mergeGrid.MergeControlsWidth > sharedMinWidth)
                {
                    sharedMinWidth = mergeGrid.MergeControlsWidth;
                    largestGrid = mergeGrid;
                }
            }

            /// <summary>
            /// Notifies the scope of a grids width.
            /// </summary>
            /// <param name="mergeGrid">The merge grid.</param>
            public void NotifyMeasure(MergeGrid mergeGrid)
            {
                var invalidateOtherGrids = false;

                // If the grid, from which the shared min width was derived, became smaller, we need
                // to recalculate the shared min width.
                if (mergeGrid.Equals(largestGrid) && mergeGrid.MergeControlsWidth < sharedMinWidth)
                {
                    // This recomputes from all registered grids, including this grid's new width.
                    // Example: A at 80 is the largest and B is at 60. When A shrinks to 50, the
                    // minimum becomes 60 and B becomes the largest.
                    UpdateSharedMinWidth();
                    invalidateOtherGrids = true;
                }

                // If this grids width is larger than the shared min width, it must be the new largest
                // grid width. We need to invalidate all the other grids.
                if (mergeGrid.MergeControlsWidth > sharedMinWidth)
                {
                    sharedMinWidth = mergeGrid.MergeControlsWidth;
                    largestGrid = mergeGrid;
                    invalidateOtherGrids = true;
                }

                // Other grids are re-measured only when the minimum moves. Each re-measure reports
                // back here, and the chain stops once no width crosses the minimum.
                if (!invalidateOtherGrids)
                {
                    return;
                }

                foreach (var registeredGrid in registry)
                {
                    // The calling grid is skipped because it is already inside its own measure
                    // pass.
                    if (!registeredGrid.Equals(mergeGrid))
                    {
                        registeredGrid.InvalidateMeasure();
                    }
                }
            }

            /// <summary>
            /// Removes the specified grid from the registry.
            /// </summary>
            /// <param name="mergeGrid">The merge grid.</param>
            public void Remove(MergeGrid mergeGrid)
            {
                registry.Remove(mergeGrid);
                // Only losing the widest grid can lower the minimum, so other removals leave it
                // unchanged.
                if (mergeGrid.Equals(largestGrid))
                {
                    UpdateSharedMinWidth();
                }
            }

            private void UpdateSharedMinWidth()
            {
                // Resetting to 0 first makes an empty registry yield a minimum of 0.
                sharedMinWidth = 0;
                foreach (var mergeGrid in registry)
                {
                    if (mergeGrid.MergeControlsWidth > sharedMinWidth)
                    {
                        sharedMinWidth = mergeGrid.MergeControlsWidth;
                        largestGrid = mergeGrid;
                    }
                }
            }
        }
    }
}
