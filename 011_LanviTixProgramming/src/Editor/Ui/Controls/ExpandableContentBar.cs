/*
 * Header control with an expandable area that the template sizes through a named grid row or a
 * named grid column, depending on the control's shape. OnRenderSizeChanged decides wide-screen
 * mode from the rendered size. IsExpanded, ForceFullContent and mode changes all lead into
 * RefreshExpand, which derives the read-only flags and resizes the row or column and the splitter.
 * The last height or width is remembered on collapse and restored on the next expand. Status and
 * ChildContent values are registered as logical children so that visual elements placed in them
 * join this control's logical tree.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LanviTix.Programming.Editor.Ui.Controls
{
    public class ExpandableContentBar : HeaderedContentControl
    {
        public static readonly DependencyProperty StatusProperty = DependencyProperty.Register("Status",
            typeof(object), typeof(ExpandableContentBar), new PropertyMetadata(null, (d, e) => ((ExpandableContentBar)d).OnStatusChanged(e.OldValue, e.NewValue)));

        public static readonly DependencyProperty ChildContentProperty = DependencyProperty.Register("ChildContent",
            typeof(object), typeof(ExpandableContentBar), new PropertyMetadata(null, (d, e) => ((ExpandableContentBar)d).OnChildContentChanged(e.OldValue, e.NewValue)));

        /// <summary>
        /// The requested state, true by default; the effective state is ResolvedIsExpanded, which
        /// also honours ForceFullContent.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded",
            typeof(bool), typeof(ExpandableContentBar), new PropertyMetadata(true, (d, e) => ((ExpandableContentBar)d).OnIsExpandedChanged()));

        /// <summary>
        /// When true, forces the collapsed layout without touching IsExpanded, so clearing it
        /// brings back whatever IsExpanded requests.
        /// </summary>
        public static readonly DependencyProperty ForceFullContentProperty = DependencyProperty.Register("ForceFullContent",
            typeof(bool), typeof(ExpandableContentBar), new PropertyMetadata(false, (d, e) => ((ExpandableContentBar)d).OnForceFullContentChanged()));

        /// <summary>
        /// When false, size changes no longer update IsWideScreeMode, which keeps its last value.
        /// </summary>
        public static readonly DependencyProperty IsWideScreenSupportedProperty =
                DependencyProperty.Register("IsWideScreenSupported", typeof(bool), typeof(ExpandableContentBar), new PropertyMetadata(true));

        public static readonly DependencyProperty StatusTemplateProperty = DependencyProperty.Register("StatusTemplate",
            typeof(DataTemplate), typeof(ExpandableContentBar), new PropertyMetadata(null));

        public static readonly DependencyProperty ChildContentTemplateProperty = DependencyProperty.Register("ChildContentTemplate",
            typeof(DataTemplate), typeof(ExpandableContentBar), new PropertyMetadata(null));

        /// <summary>
        /// Effective expansion, IsExpanded &amp;&amp; !ForceFullContent, written only by
        /// RefreshExpand. Example: IsExpanded true with ForceFullContent true gives false and the
        /// collapsed layout.
        /// </summary>
        private static readonly DependencyPropertyKey ResolvedIsExpandedPropertyKey =
            DependencyProperty.RegisterReadOnly("ResolvedIsExpanded", typeof(bool), typeof(ExpandableContentBar), new PropertyMetadata(true));

        public static DependencyProperty ResolvedIsExpandedProperty = ResolvedIsExpandedPropertyKey.DependencyProperty;

        /// <summary>
        /// Set from the rendered size; its change callback re-runs RefreshExpand, which moves the
        /// expandable area between the row and the column.
        /// </summary>
        private static readonly DependencyPropertyKey IsWideScreeModePropertyKey =
            DependencyProperty.RegisterReadOnly("IsWideScreeMode", typeof(bool), typeof(ExpandableContentBar), new PropertyMetadata(false, (d, e) => ((ExpandableContentBar)d).OnIsWideScreenModeChanged()));

        public static DependencyProperty IsWideScreeModeProperty = IsWideScreeModePropertyKey.DependencyProperty;

        /// <summary>
        /// Both wide-screen flags are false outside wide-screen mode, and inside it exactly one of
        /// them is true, whichever method writes them.
        /// </summary>
        private static readonly DependencyPropertyKey IsWideScreenExpandedPropertyKey =
            DependencyProperty.RegisterReadOnly("IsWideScreenExpanded", typeof(bool), typeof(ExpandableContentBar), new PropertyMetadata(false));

        public static DependencyProperty IsWideScreenExpandedProperty = IsWideScreenExpandedPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey IsWideScreenCollapsedPropertyKey =
            DependencyProperty.RegisterReadOnly("IsWideScreenCollapsed", typeof(bool), typeof(ExpandableContentBar), new PropertyMetadata(false));

        public static DependencyProperty IsWideScreenCollapsedProperty = IsWideScreenCollapsedPropertyKey.DependencyProperty;

        /// <summary>
        /// The last expanded height of the row and width of the column, captured on collapse and
        /// restored on expand. Both start at 0, so the first expand in narrow mode gives a 0-pixel
        /// row that the 90-pixel MinHeight holds open.
        /// </summary>
        private double treeHeight;
        private double treeWidth;

        /// <summary>
        /// Named template parts, null until OnApplyTemplate runs or if the template lacks them; in
        /// that case RefreshExpand updates only the flags.
        /// </summary>
        private RowDefinition expandedContentRow;
        private ColumnDefinition expandedContentColumn;
        private GridSplitter splitter;

        static ExpandableContentBar()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ExpandableContentBar), new FrameworkPropertyMetadata(typeof(ExpandableContentBar)));
        }

        public bool ResolvedIsExpanded
        {
            get => (bool)GetValue(ResolvedIsExpandedProperty);
            private set => SetValue(ResolvedIsExpandedPropertyKey, value);
        }

        public bool IsWideScreenSupported
        {
            get => (bool)GetValue(IsWideScreenSupportedProperty);
            set => SetValue(IsWideScreenSupportedProperty, value);
        }

        public bool IsWideScreenExpanded
        {
            get => (bool)GetValue(IsWideScreenExpandedProperty);
            private set => SetValue(IsWideScreenExpandedPropertyKey, value);
        }

        public bool IsWideScreenCollapsed
        {
            get => (bool)GetValue(IsWideScreenCollapsedProperty);
            private set => SetValue(IsWideScreenCollapsedPropertyKey, value);
        }

        public bool IsWideScreeMode
        {
            get => (bool)GetValue(IsWideScreeModeProperty);
            private set => SetValue(IsWideScreeModePropertyKey, value);
        }

        public bool ForceFullContent
        {
            get => (bool)GetValue(ForceFullContentProperty);
            set => SetValue(ForceFullContentProperty, value);
        }

        public object Status
        {
            get => GetValue(StatusProperty);
            set => SetValue(StatusProperty, value);
        }

        public object ChildContent
        {
            get => GetValue(ChildContentProperty);
            set => SetValue(ChildContentProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        public DataTemplate StatusTemplate
        {
            get => (DataTemplate)GetValue(StatusTemplateProperty);
            set => SetValue(StatusTemplateProperty, value);
        }

        public DataTemplate ChildContentTemplate
        {
            get => (DataTemplate)GetValue(ChildContentTemplateProperty);
            set => SetValue(ChildContentTemplateProperty, value);
        }

        /// <summary>
        /// Reports the base logical children plus ChildContent and Status, but the extra two only
        /// when they are Visual instances; non-visual values are not enumerated.
        /// </summary>
        protected override IEnumerator LogicalChildren
        {
            get
            {
                var iterator = base.LogicalChildren;
                if (iterator != null)
                {
                    while (iterator.MoveNext())
                    {
                        yield return iterator.Current;
                    }
                }

                if (ChildContent is Visual)
                {
                    yield return ChildContent;
                }

                if (Status is Visual)
                {
                    yield return Status;
                }
            }
        }

        public override void OnApplyTemplate()
        {
            // The parts are cached and RefreshExpand is run, because state changes made before a
            // template existed only updated the flags.
            expandedContentRow = (RowDefinition)GetTemplateChild("expandedContentRow");
            expandedContentColumn = (ColumnDefinition)GetTemplateChild("expandedContentColumn");
            splitter = (GridSplitter)GetTemplateChild("splitter");

            RefreshExpand();
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            if (!IsWideScreenSupported)
            {
                return;
            }

            // Wide-screen mode needs more than 600 pixels of width and a landscape shape. Example:
            // 800x500 is wide, while 800x900 and 500x300 are not.
            bool wideScreenMode = ActualWidth > 600 && ActualWidth > ActualHeight;

            // These flags follow the same rule as RefreshExpand, with ForceFullContent folded in.
            // The mode is set last, so its callback runs RefreshExpand only when the mode actually
            // flips.
            IsWideScreenExpanded = wideScreenMode && IsExpanded && !ForceFullContent;
            IsWideScreenCollapsed = wideScreenMode && (!IsExpanded || ForceFullContent);
            IsWideScreeMode = wideScreenMode;
        }

        private void OnIsWideScreenModeChanged()
        {
            RefreshExpand();
        }

        /// <summary>
        /// Moves the logical-child registration from the old value to the new one.
        /// </summary>
        private void OnStatusChanged(object oldStatus, object newStatus)
        {
            RemoveLogicalChild(oldStatus);
            AddLogicalChild(newStatus);
        }

        private void OnChildContentChanged(object oldChildContent, object newChildContent)
        {
            RemoveLogicalChild(oldChildContent);
            AddLogicalChild(newChildContent);
        }

        private void OnIsExpandedChanged()
        {
            RefreshExpand();
        }

        private void OnForceFullContentChanged()
        {
            RefreshExpand();
        }

        /// <summary>
        /// The single place that turns the requested state into layout. It runs after template
        /// application and on every change of IsExpanded, ForceFullContent or the mode.
        /// </summary>
        private void RefreshExpand()
        {
            ResolvedIsExpanded = IsExpanded && !ForceFullContent;

            IsWideScreenExpanded = IsWideScreeMode && ResolvedIsExpanded;
            IsWideScreenCollapsed = IsWideScreeMode && !ResolvedIsExpanded;

            if (expandedContentColumn == null || expandedContentRow == null)
            {
                return;
            }

            // Narrow mode: the column is zeroed, and the expandable area lives in the row.
            if (!IsWideScreeMode)
            {
                expandedContentColumn.MinWidth = 0;
                expandedContentColumn.Width = new GridLength(0, GridUnitType.Pixel);

                // Collapsing reads ActualHeight before zeroing the row, so the size the user
                // dragged to is kept. For example, a 250-pixel row collapses to 0 and comes back
                // at 250 with a 90-pixel floor.
                if (ResolvedIsExpanded)
                {
                    expandedContentRow.Height = new GridLength(treeHeight, GridUnitType.Pixel);
                    expandedContentRow.MinHeight = 90;
                    splitter.IsEnabled = true;
                }
                else
                {
                    // Save last size
                    treeHeight = expandedContentRow.ActualHeight;

                    expandedContentRow.MinHeight = 0;
                    expandedContentRow.Height = new GridLength(0, GridUnitType.Pixel);
                    splitter.IsEnabled = false;
                }

                return;
            }
                
            // Wide mode mirrors narrow mode with the roles swapped: the row is zeroed, and the
            // column is restored to treeWidth with a 120-pixel floor. While collapsed, the
            // splitter is disabled and the current width is saved first.
            expandedContentRow.MinHeight = 0;
            expandedContentRow.Height = new GridLength(0, GridUnitType.Pixel);

            if (ResolvedIsExpanded)
            {
                expandedContentColumn.Width = new GridLength(treeWidth, GridUnitType.Pixel);
                expandedContentColumn.MinWidth = 120;
                splitter.IsEnabled = true;
            }
            else
            {
                // Save last size
                treeWidth = expandedContentColumn.ActualWidth;

                expandedContentColumn.MinWidth = 0;
                expandedContentColumn.Width = new GridLength(0, GridUnitType.Pixel);
                splitter.IsEnabled = false;
            }
        }
    }
}
