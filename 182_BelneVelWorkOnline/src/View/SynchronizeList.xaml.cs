/*
 * User control that shows sync items in a multi-select tree. The Items dependency property is
 * forwarded to the tree's ItemsSource by a change callback. Construction pushes a
 * MultiCheckInputHandler onto the tree's input handlers. On load, the control may swap its side
 * icon and gives the tree keyboard focus. Tree selection changes are re-raised as SelectionChanged
 * with empty args, and a separate args class carries selected SyncItems for listeners that need
 * them.
 */
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.Windows;
using BelneVel.MultiSelectTreeView;
using BelneVel.MultiSelectTreeView.Controls;
using BelneVel.WorkOnline.Synchronization;
using BelneVel.WorkOnline.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BelneVel.WorkOnline.View
{
    public partial class SynchronizeList
    {
        /// <summary>
        /// The default is null. Each assignment calls OnItemsChanged, which pushes the value into
        /// the tree.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(IEnumerable<SyncItemViewModel>), typeof(SynchronizeList), new UIPropertyMetadata(null, OnItemsChanged));

        /// <summary>
        /// Brush which is used for background of context buttons on mouseOver
        /// </summary>
        public SolidColorBrush FlatButtonMouseOverBrush
        {
            get
            {
                // Both brush properties look up the same resource key, so they differ only in
                // their fallback when that key is missing.
                return Application.Current?.TryFindResource("ButtonBorderHoverFillBrush") as SolidColorBrush ?? SystemColors.GradientInactiveCaptionBrush;
            }
        }

        public SolidColorBrush FlatButtonBorderBrush
        {
            get
            {
                return Application.Current?.TryFindResource("ButtonBorderHoverFillBrush") as SolidColorBrush ?? SystemColors.ActiveBorderBrush;
            }
        }

        public SynchronizeList()
        {
            InitializeComponent();
            treeView.PushInputHandler(new MultiCheckInputHandler());
            Loaded += OnControlLoaded;
            treeView.SelectionChanged += OnSelectionChanged;
        }

        // ReSharper disable once InconsistentNaming
        public event EventHandler SelectionChanged;

        public IEnumerable<SyncItemViewModel> Items
        {
            get
            {
                return (IEnumerable<SyncItemViewModel>)GetValue(ItemsProperty);
            }
            set
            {
                SetValue(ItemsProperty, value);
            }
        }

        private static void OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as SynchronizeList;
            if (c == null)
            {
                return;
            }
            // A value that is not an IEnumerable<SyncItemViewModel>, or null, clears the tree's
            // ItemsSource.
            var newValue = e.NewValue as IEnumerable<SyncItemViewModel>;
            c.treeView.ItemsSource = newValue;
        }

        /// <summary>
        /// Control has been loaded.
        /// </summary>
        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(TheApplication.EmbeddingApplication))
            {
                // Case-insensitive substring match on the embedding application's name.
                if (TheApplication.EmbeddingApplication.IndexOf("landalia.sim", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    leftSideIcon.Source = new BitmapImage(new Uri("../Resources/LanviTix.ico", UriKind.Relative));
                }
            }

            treeView.Focus();
            // Focus alone may not move keyboard focus, so Keyboard.Focus is called as well.
            Keyboard.Focus(treeView); // Set Keyboard focus to the tree to enable keyboard listener
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            RaiseSelectionChanged();
        }

        private void RaiseSelectionChanged()
        {
            var selectionChanged = SelectionChanged;
            // The args carry no selection data, so listeners must read the tree themselves.
            selectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Args for SelectionChanged event
    /// </summary>
    public class SynchronizeListSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Create new instance
        /// </summary>
        public SynchronizeListSelectionChangedEventArgs(IList<SyncItem> selectedItems, SyncItem lastSelectedItem)
        {
            // The list is stored as given and not copied.
            LastSelectedItem = lastSelectedItem;
            SelectedItems = selectedItems;
        }

        /// <summary>
        /// Last selected item, null, if no item is selected
        /// </summary>
        public SyncItem LastSelectedItem
        {
            get;
            private set;
        }

        /// <summary>
        /// Selected items
        /// </summary>
        public IList<SyncItem> SelectedItems
        {
            get;
            private set;
        }
    }
}
