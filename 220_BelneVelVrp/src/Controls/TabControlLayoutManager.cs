/*
 * Gives TabControl an attached Enabled property that, when set to true, creates a manager
 * spreading the tab headers evenly across the control's width. On load the manager subscribes to
 * size changes and to the default view over ItemsSource, and each event recomputes every TabItem's
 * width. Unload removes both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BelneVel.Vrp.Base;

namespace BelneVel.Vrp.Controls
{
    public class TabControlLayoutManager
    {
        /// <summary>
        /// The change callback OnLayoutManagerEnabledChanged is the only place that creates a
        /// manager.
        /// </summary>
        public static readonly DependencyProperty EnabledProperty =
           DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(TabControlLayoutManager), new FrameworkPropertyMetadata(OnLayoutManagerEnabledChanged));

        private readonly TabControl tabControl;
        private ScrollViewer scrollViewer;
        private bool loaded;
        private bool resizing;
        /// <summary>
        /// Every enabling overwrites this, so earlier managers stay reachable only through the
        /// handlers they attached to their own tab controls.
        /// </summary>
        private static TabControlLayoutManager Instance;
        private ICollectionView tabHeaderView;

        [AttachedPropertyBrowsableForType(typeof(TabControl))]
        public static void SetEnabled(DependencyObject element, bool value)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            // avoid overiding local value
            if (!object.Equals(element.ReadLocalValue(TabControlLayoutManager.EnabledProperty), value))
                element.SetValue(TabControlLayoutManager.EnabledProperty, value);
        }

        [AttachedPropertyBrowsableForType(typeof(ListView))]
        public static bool GetEnabled(ListView element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            return (bool)element.GetValue(TabControlLayoutManager.EnabledProperty);
        }

        public TabControlLayoutManager(TabControl tabControl)
        {
            // Only Loaded and Unloaded are hooked here; the resize handlers are attached in
            // RegisterEvents on each load.
            this.tabControl = tabControl ?? throw new ArgumentNullException("tabControl");
            this.tabControl.Loaded += TabControlLoaded;
            this.tabControl.Unloaded += TabControlUnloaded;
        }

        public TabControl TabControl
        {
            get { return this.tabControl; }
        }

        private void DoResizeTabs()
        {
            // Each tab gets an equal share: a control 600 wide with 3 TabItems gives each 200.
            // With no TabItems the loop body never runs, so no division by zero happens.
            IList<TabItem> tabElements = this.tabControl.GetVisualChilds<TabItem>();
            foreach (TabItem item in tabElements)
            {
                item.Width = this.tabControl.ActualWidth / tabElements.Count;
            }
        }
        private void TabControlLoaded(object sender, RoutedEventArgs e)
        {

            // Runs on every Loaded, so a control unloaded and loaded again re-subscribes to its
            // current ItemsSource view.
            RegisterEvents();
            DoResizeTabs();
            this.loaded = true;
        }

        private void TabControlUnloaded(object sender, RoutedEventArgs e)
        {
            // An Unloaded with no preceding Loaded has nothing to detach.
            if (!loaded)
                return;

            UnregisterEvents();

            loaded = false;
        }

        private void RegisterEvents()
        {
            this.tabControl.SizeChanged += this.TabControlOnSizeChanged;
            // With no ItemsSource the default view is null, so only size changes trigger resizing.
            this.tabHeaderView = CollectionViewSource.GetDefaultView(this.tabControl.ItemsSource);
            if (this.tabHeaderView != null)
                this.tabHeaderView.CollectionChanged += OnHeaderViewCollectionChanged;
        }

        private void OnHeaderViewCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            DoResizeTabs();
        }

        private void TabControlOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            DoResizeTabs();
        }

        private void UnregisterEvents()
        {
            this.tabControl.SizeChanged -= this.TabControlOnSizeChanged;
            if (tabHeaderView != null) tabHeaderView.CollectionChanged -= this.OnHeaderViewCollectionChanged;
        }

        private static void OnLayoutManagerEnabledChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var tabControl = dependencyObject as TabControl;
            if (tabControl == null)
                return;

            // False creates nothing and leaves an existing manager's handlers in place.
            if ((bool)e.NewValue)
                TabControlLayoutManager.Instance = new TabControlLayoutManager(tabControl);
        
        }
    }
}
