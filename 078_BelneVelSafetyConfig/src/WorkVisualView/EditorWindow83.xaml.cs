/*
 * Code-behind for a tabbed editor window whose tabs for axis monitoring, spaces, tools, reference
 * position and common settings each use header radio buttons to choose a page. Checking a header
 * button calls SelectPage, which turns the button's position in its parent StackPanel into a page
 * index on the matching tab. When a header button's visibility changes, the first enabled sibling
 * is checked; in WPF this raises that sibling's Checked event if it was unchecked. For tools and
 * spaces, the items control is stored whenever its ItemsSource binding updates. After that, any
 * change to the bound collection checks the first button in that control's parent panel again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BelneVel.Common.ViewModel;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.WorkVisualImpl;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    /// <summary>
    /// EditorWindow for a SOP 8.3 safety configuration.
    /// </summary>
    [ExcludeFromAutomaticTest]
    public partial class EditorWindow83 : WPFViewBase
    {
        #region Fields
        /// <summary>
        /// Set by OnToolsTabItemsSourceUpdated; its Parent must be a StackPanel whose first child
        /// is a RadioButton, or the casts in OnToolsViewCollectionChanged throw.
        /// </summary>
        private ItemsControl toolsItemsControl;
        /// <summary>
        /// Set by OnSpacesTabItemsSourceUpdated, with the same parent and first-child requirements
        /// as toolsItemsControl.
        /// </summary>
        private ItemsControl spacesItemsControl;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public EditorWindow83()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Gets the connected ViewModel
        /// </summary>
        protected ISafetyConfigWorkVisualVM ViewModel
        {
            // Because "as" is used, this is null when no view model is connected or the connected
            // one does not implement ISafetyConfigWorkVisualVM.
            get { return ConnectedViewModel as ISafetyConfigWorkVisualVM; }
        }

        /// <summary>
        /// The sender must be a RadioButton or the cast throws. Example: the third button in its
        /// StackPanel gives index 2, so page 2 is selected. A sender that is not a direct child
        /// gives -1, and nothing changes.
        /// </summary>
        private static void SelectPage(UIElement sender, ExtendedHeaderTabItem tabItem)
        {
            var senderHeaderButton = (System.Windows.Controls.RadioButton)sender;
            var senderButtonParent = senderHeaderButton.Parent as StackPanel;

            if (senderButtonParent != null)
            {
                var index = senderButtonParent.Children.IndexOf(sender);
                if (index >= 0)
                {
                    tabItem.SelectPage(index);
                }
            }
            else
            {
                // A button with no StackPanel parent always uses the last page and hands it its
                // own DataContext, so that one page can show the item of whichever button was
                // checked. When the tab has no pages, nothing happens.
                var index = tabItem.Pages.Count - 1;
                if (index < 0)
                {
                    return;
                }
                ((FrameworkElement)tabItem.Pages[index]).DataContext = senderHeaderButton.DataContext;
                tabItem.SelectPage(index);
            }
        }

        /// <summary>
        /// Checks the first child with IsEnabled set, which may be the sender itself. Nothing
        /// happens if the parent is not a StackPanel or no child is enabled. The foreach cast
        /// throws if any child before the match is not a RadioButton.
        /// </summary>
        private static void SelectNextEnabledPage(System.Windows.Controls.RadioButton senderButton)
        {
            if (senderButton.Parent is StackPanel parentStackPanel)
            {
                foreach (System.Windows.Controls.RadioButton child in parentStackPanel.Children)
                {
                    if (child.IsEnabled)
                    {
                        child.IsChecked = true;
                        break;
                    }
                }
            }
        }

        private void OnAxisMonitoringTabHeaderRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            SelectPage((UIElement)sender, AxisMonitoringTab);
        }

        private void OnAxisMonitoringTabRadioButtonVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SelectNextEnabledPage((System.Windows.Controls.RadioButton)sender);
        }

        private void OnCommonTabRadioButtonVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SelectNextEnabledPage((System.Windows.Controls.RadioButton)sender);
        }

        private void OnSpacesTabHeaderRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            SelectPage((UIElement)sender, SpacesTab);
        }

        private void OnSpacesTabRadioButtonVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SelectNextEnabledPage((System.Windows.Controls.RadioButton)sender);
        }

        private void OnCommonTabHeaderRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            SelectPage((UIElement)sender, CommonTab);
        }

        private void OnReferencePositionTabHeaderRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            SelectPage((UIElement)sender, ReferencePositionTab);
        }

        private void OnToolsTabHeaderRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            SelectPage((UIElement)sender, ToolsTab);
        }

        /// <summary>
        /// GetValue on the target reads the value the binding has just transferred, which is the
        /// new ItemsSource. Only sources that implement INotifyCollectionChanged are watched.
        /// </summary>
        private void OnToolsTabItemsSourceUpdated(object sender, DataTransferEventArgs e)
        {
            toolsItemsControl = sender as ItemsControl;
            var itemsSource = e.TargetObject.GetValue(e.Property);
            if (itemsSource != null)
            {
                var collection = itemsSource as System.Collections.Specialized.INotifyCollectionChanged;
                if (collection != null)
                {
                    collection.CollectionChanged += OnToolsViewCollectionChanged;
                }
            }
        }

        /// <summary>
        /// Any add, remove or reset in the tools collection checks the first radio button in the
        /// panel that holds the items control, which leads back to the first tools page. Nothing
        /// happens until an ItemsSource update has stored the control.
        /// </summary>
        private void OnToolsViewCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (toolsItemsControl == null)
            {
                return;
            }

            ((System.Windows.Controls.RadioButton)((StackPanel)toolsItemsControl.Parent).Children[0]).IsChecked = true;
        }

        /// <summary>
        /// Same steps as the tools handler, but it stores the spaces items control and watches its
        /// collection.
        /// </summary>
        private void OnSpacesTabItemsSourceUpdated(object sender, DataTransferEventArgs e)
        {
            spacesItemsControl = sender as ItemsControl;
            var itemsSource = e.TargetObject.GetValue(e.Property);
            if (itemsSource != null)
            {
                var collection = itemsSource as System.Collections.Specialized.INotifyCollectionChanged;
                if (collection != null)
                {
                    collection.CollectionChanged += OnSpacesViewCollectionChanged;
                }
            }
        }

        /// <summary>
        /// Checks the first radio button in the spaces panel on any collection change, once the
        /// control has been stored.
        /// </summary>
        private void OnSpacesViewCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (spacesItemsControl == null)
            {
                return;
            }

            ((System.Windows.Controls.RadioButton)((StackPanel)spacesItemsControl.Parent).Children[0]).IsChecked = true;
        }
    }
}
